/*
 * Tests the genealogy model in memory, without loading a file. Helpers create people with an
 * optional birth event and link families both ways. The tests then check parent links, Ahnentafel
 * numbering, descendants sorted by birth, the rules for presuming someone living, name and place
 * formatting, and PersonFilter decisions for people inside and outside the book.
 */
using CalnoVia.Genealogy;
using Xunit;

namespace CalnoVia.Genealogy.Tests;

public class ModelTests
{
	/// <summary>
	/// These tag types are static and shared by every test, and only read.
	/// </summary>
	private static readonly GenTagType Birth = new GenTagType("Birth", TagGroup.Birth, "Birth");
	private static readonly GenTagType Death = new GenTagType("Death", TagGroup.Death, "Death");

	/// <summary>
	/// A birthYear of 0 means the person gets no birth event at all.
	/// </summary>
	private static Person NewPerson(int id, char gender, short birthYear = 0)
	{
		var person = new Person(id) { Gender = gender };
		if (birthYear != 0)
		{
			AddEvent(person, Birth, birthYear);
		}
		return person;
	}

	private static TagEvent AddEvent(Person person, GenTagType type, short year)
	{
		// Only the year is given; the other two arguments are 0.
		var tag = new TagEvent(type) { Date = new GenDateRange(year, 0, 0) };
		tag.Participants.Add(new Participant(person, ParticipantCode.Primary, live: true, "Principal"));
		person.Tags.Add(tag);
		return tag;
	}

	/// <summary>
	/// Each member is linked on both sides: on the family, and in the person's own Families list.
	/// Parents go in as father, then mother.
	/// </summary>
	private static Family NewFamily(int id, Person father, Person mother, params Person[] children)
	{
		var family = new Family(id);
		foreach (var member in new[] { father, mother })
		{
			family.AddParent(member);
			member.Families.Add(family);
		}
		foreach (var child in children)
		{
			family.AddChild(child);
			child.Families.Add(family);
		}
		return family;
	}

	[Fact]
	public void ParentsAncestorsAndDescendantsFollowTheFamilies()
	{
		var grandfather = NewPerson(1, 'M', 1880);
		var grandmother = NewPerson(2, 'F', 1882);
		var father = NewPerson(3, 'M', 1910);
		var mother = NewPerson(4, 'F', 1912);
		var older = NewPerson(5, 'F', 1935);
		var younger = NewPerson(6, 'M', 1940);
		NewFamily(1, grandfather, grandmother, father);
		// The children are passed younger first, so the descendant order checked below has to come
		// from birth years.
		NewFamily(2, father, mother, younger, older);

		Assert.Same(father, younger.Father);
		Assert.Same(mother, younger.Mother);
		// A male child added with AddChild gets the Son code.
		Assert.Equal(ParticipantCode.Son, younger.Families[0].Participants.Get(younger)!.Code);

		var ancestors = new AncestorNodes();
		ancestors.AddAncestors(younger);
		// Ahnentafel numbers: younger is 1, father 2, mother 3, and the father's parents 4 and 5.
		// Mother has no recorded parents, so 6 and 7 do not appear.
		Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, ancestors.Select(a => a.Ahnentafel));
		// GetLine runs from the given ancestor down to the root person.
		Assert.Equal(new[] { grandmother, father, younger }, ancestors.GetLine(grandmother)!.Select(a => a.Person));
		Assert.Same(grandfather, ancestors.GetNode(grandmother)!.Partner);

		var descendants = new Descendants(grandfather);
		descendants.AddDescendants();
		// Children in order of birth, whatever the family's order.
		Assert.Equal(new[] { grandfather, father, older, younger }, descendants.Select(d => d.Person));
		// The line runs from younger back to the root. Younger is child 1, after older (born
		// 1935). Father and the root are each child 0.
		Assert.Equal(new[] { 1, 0, 0 }, descendants.GetLine(younger)!.Select(d => d.ChildIndex));
		// Mother married into the family and is not a descendant of grandfather, so she has no
		// node.
		Assert.Null(descendants.GetNode(mother));
	}

	[Fact]
	public void LivingIsPresumedWithoutDeathOrOldDates()
	{
		// Born 1950 or with no birth date, the person is presumed living in 2026. Born 1900, the
		// person is not.
		Assert.True(NewPerson(1, 'F', 1950).IsPresumedLiving(2026));
		Assert.True(NewPerson(2, 'F').IsPresumedLiving(2026));
		Assert.False(NewPerson(3, 'M', 1900).IsPresumedLiving(2026));

		var died = NewPerson(4, 'M', 1990);
		AddEvent(died, Death, 2000);
		// A death event overrules a recent birth year.
		Assert.False(died.IsPresumedLiving(2026));
		// Death returns the second tag, the one added after Birth.
		Assert.Same(died.Tags[1], died.Death);

		// Setting Living directly takes precedence over the presumption.
		died.Living = true;
		Assert.True(died.Living);
	}

	[Fact]
	public void NamesAndPlacesFormatFromTheirParts()
	{
		var name = new TagName(null);
		name.Parts["Given"] = "John Paul";
		name.Parts["Surname"] = "Smith";
		name.Parts["Suffix"] = "Jr";
		Assert.Equal("John Paul Smith Jr", name.Format());
		// Surname first, with the middle name shortened: "Paul" becomes "P.". The suffix stays at
		// the end.
		Assert.Equal("Smith, John P. Jr", name.Format(new FormatNameSurnameFirst { UseMiddleInitials = true }));
		// The missing surname is filled with the given text "Unknown".
		Assert.Equal("Unknown, John Paul", new TagName(null) { Parts = { ["Given"] = "John Paul" } }.Format(new FormatNameWithMissing("Unknown", "?")));
		// The index letter is the first letter, upper-cased. An empty surname gives the fallback
		// character.
		Assert.Equal('S', TagName.SurnameIndexCharacter("smith", '?'));
		Assert.Equal('?', TagName.SurnameIndexCharacter("", '?'));
		// Part keys ignore case, so "SURNAME" finds the "Surname" part.
		Assert.Equal("smith", name.Parts["SURNAME"].ToLower());

		var place = new Place(1, "St Mary's, Boston, Suffolk, MA");
		Assert.Equal("MA, Suffolk, Boston, St Mary's", place.Format(new FormatPlaceReverse()));
		// Empty parts are dropped and spaces trimmed, so " , Boston, , MA ," becomes "Boston, MA".
		Assert.Equal("Boston, MA", Place.GetCleanedPlace(" , Boston, , MA ,"));
	}

	[Fact]
	public void PersonFilterShowsLeftOutPeopleOnlyWhereAllowed()
	{
		var filter = new PersonFilter(null!);
		filter.SetFilter(PersonFilterGroup.Descendancy, PersonFilterArea.Name, true);
		var inBook = NewPerson(1, 'M');
		var leftOut = NewPerson(2, 'F');
		leftOut.Included = PersonIncluded.Yes;

		Assert.True(filter.ShowPersonByArea(inBook, PersonFilterArea.Parent));
		Assert.True(filter.ShowPersonByArea(leftOut, PersonFilterArea.NameIndex));
		Assert.False(filter.ShowPersonByArea(leftOut, PersonFilterArea.Parent));

		var marriage = new TagEvent(new GenTagType("Marriage", TagGroup.MarriageEvent, "Marriage"));
		marriage.Participants.Add(new Participant(inBook, ParticipantCode.Primary, true, "Husband"));
		marriage.Participants.Add(new Participant(leftOut, ParticipantCode.Primary, true, "Wife"));
		// The test expects this marriage, shared by both people, not to be shown for its first
		// participant.
		Assert.False(filter.ShowTag(marriage.Participants[0], marriage));
	}
}
