/*
 * Tests the person filter built from a criteria tree in a book file, plus tag sorting and the
 * sort-date-only birth predicate. LoadBook writes an empty definitions file and the given book XML
 * into a temp folder for each test, loads the book and attaches it to a new PropertiesContext.
 * xUnit makes a new instance for each test, so each test gets its own folder, and Dispose deletes
 * it. NewPerson builds a person with one tag for each (group, date) pair, each tag naming the
 * person as its primary participant.
 */
using System;
using System.IO;
using System.Xml;
using CalnoVia.Genealogy.Criteria;
using CalnoVia.Properties;
using CalnoVia.Utility;
using Xunit;

namespace CalnoVia.Genealogy.Tests;

public sealed class CriteriaTests : IDisposable
{
	private readonly string _temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	public CriteriaTests() => Directory.CreateDirectory(_temp);

	public void Dispose() => Directory.Delete(_temp, true);

	private PropertiesContext LoadBook(string xml)
	{
		File.WriteAllText(Path.Combine(_temp, "properties.xml"), "<definitions/>");
		File.WriteAllText(Path.Combine(_temp, "book.gpfile"), xml);
		// The book has to be loaded after the context exists, because the PropertyFile is built
		// from the context's definitions.
		var pc = new PropertiesContext(new FolderSet(_temp), "properties.xml", new PropertyDefinitions(), "en", "en-us");
		var file = new PropertyFile(pc.Definitions);
		file.Load(Path.Combine(_temp, "book.gpfile"));
		pc.File = file;
		return pc;
	}

	private static Person NewPerson(char gender, bool living, params (TagGroup Group, string Date)[] events)
	{
		var person = new Person(1) { Gender = gender, Living = living };
		foreach (var (group, date) in events)
		{
			var tag = new TagEvent(new GenTagType(group.ToString(), group, group.ToString()))
			{
				Date = GenDate.genDateParser.Parse(new GenDateRange(), date),
			};
			tag.Participants.Add(new Participant(person, ParticipantCode.Primary, live: true, "Principal"));
			person.Tags.Add(tag);
		}
		return person;
	}

	[Fact]
	public void CriteriaTreeCombinesPersonAndTagConditions()
	{
		// The assertions below show that every top-level term is required: female or unknown
		// gender, not living, and either a tag dated before 1850 or a burial event. The
		// unrecognised 'criteria-not-written-here' term does not stop any of them from passing.
		PropertiesContext pc = LoadBook(@"<p><p k='criteria-tree'>
			<p k='criteria-person-gender'><p k='criteria.gender' v='female-or-unknown'/></p>
			<p k='criteria-not'><p k='criteria.operator-not' v='any'/><p k='criteria-person-living'/></p>
			<p k='criteria-and-or'><p k='criteria.operator-boolean' v='or'/>
				<p k='criteria-tag-date'><p k='criteria.date-operator' v='before'/><p k='criteria.date-value1' v='1850'/></p>
				<p k='criteria-event-group'><p k='criteria-event-group.group' v='Burial'/></p>
			</p>
			<p k='criteria-not-written-here'/>
		</p></p>");
		CriteriaTerm filter = CriteriaTree.GetFilter(pc, pc.File.GetValueElement("criteria-tree"));

		// A dead woman born ABT 1840 passes on the date. The next person passes through the burial
		// alone, because her birth is 1900. The following three fail only on gender, on being
		// alive, and on having neither branch of the or.
		Assert.True(filter.Evaluate(NewPerson('F', false, (TagGroup.Birth, "ABT 1840"))));
		Assert.True(filter.Evaluate(NewPerson('?', false, (TagGroup.Birth, "1900"), (TagGroup.Burial, ""))));
		Assert.False(filter.Evaluate(NewPerson('M', false, (TagGroup.Birth, "1840"))));
		Assert.False(filter.Evaluate(NewPerson('F', true, (TagGroup.Birth, "1840"))));
		Assert.False(filter.Evaluate(NewPerson('F', false, (TagGroup.Birth, "1900"))));
		// A null criteria element gives a filter that accepts anyone, here a living man.
		Assert.True(CriteriaTree.GetFilter(pc, null).Evaluate(NewPerson('M', true)));
	}

	[Fact]
	public void AgeCriteriaUseWholeYearsBetweenDates()
	{
		// Age at death of at least 60 whole years: 3 Mar 1840 to 3 Mar 1900 is exactly 60 and
		// passes, one day less is 59 and fails, and an unknown birth gives no age, so the person
		// fails.
		PropertiesContext pc = LoadBook(@"<p><p k='criteria-tree'><p k='criteria-person-age'>
			<p k='criteria-person-age.age-type' v='at-death'/><p k='criteria.operator-numeric' v='greater-than-or-equal-to'/><p k='criteria.count-years' v='60'/>
		</p></p></p>");
		CriteriaTerm filter = CriteriaTree.GetFilter(pc, pc.File.GetValueElement("criteria-tree"));

		Assert.True(filter.Evaluate(NewPerson('F', false, (TagGroup.Birth, "3 MAR 1840"), (TagGroup.Death, "3 MAR 1900"))));
		Assert.False(filter.Evaluate(NewPerson('F', false, (TagGroup.Birth, "3 MAR 1840"), (TagGroup.Death, "2 MAR 1900"))));
		Assert.False(filter.Evaluate(NewPerson('F', false, (TagGroup.Birth, "(unknown)"), (TagGroup.Death, "1950"))));
	}

	[Fact]
	public void TagSetsSortByDateAndDropSortDateOnlyBirths()
	{
		// Sorting is by sort date, then by group: BEF 1850 comes first, and the two 1900 events
		// fall in group order, Death before Burial.
		Person person = NewPerson('F', false, (TagGroup.Death, "1900"), (TagGroup.Birth, "BEF 1850"), (TagGroup.Burial, "1900"));
		person.Tags.Sort(TagSort.CompareSortDateAndGroup);
		Assert.Equal(new[] { TagGroup.Birth, TagGroup.Death, TagGroup.Burial }, person.Tags.ConvertAll(t => t.TagType.Group).ToArray());

		Tag birth = person.Tags[0];
		// The predicate accepts a birth that has a real date; once the date is moved to SortDate
		// and Date is emptied, the same birth is rejected.
		var predicate = new TagSetPredicateSortDateOnlyBirth(true);
		var participant = birth.Participants[0];
		Assert.True(predicate.Evaluate(participant, new TagSetTag(birth)));
		birth.SortDate = birth.Date;
		birth.Date = new GenDateRange();
		Assert.False(predicate.Evaluate(participant, new TagSetTag(birth)));
	}
}
