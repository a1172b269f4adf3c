/*
 * Builds people, places, names, events, tag types and families from loaded TMG tables in one
 * Convert call, which needs the sources already converted because citations look them up by
 * number. The steps run in a fixed order. Tag types, places and people come first because names
 * and events find them by number. Names, events and relationships then attach tags and families to
 * those people. Families are shared through the couple map, so a marriage event and a child's
 * parents naming the same pair land in one family. Each person's tags are sorted by date only
 * after all are attached.
 */
using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Criteria;

namespace CalnoVia.TMG;

/// <summary>
/// Converts the people of a TMG project with their names (_N), events (_G) and witnesses (_E),
/// citations (_S), places (_P) and tag types (_T); the project's flags (_C) become the people's
/// attributes. TMG keeps no families: each child's primary parents make one, and so does each
/// couple of a marriage or divorce event. An event's memo is Memo["NOTE"] (its "||" parts NOTE1,
/// NOTE2…), a witness's memo Memo["@ID@"].
/// </summary>
public class PersonConverter
{
	/// <summary>TMG's tag groups by their number in table _T.</summary>
	private static readonly TagGroup[] Groups =
	{
		TagGroup.Other, TagGroup.Birth, TagGroup.MarriageEvent, TagGroup.Death, TagGroup.Burial, TagGroup.Divorce,
		TagGroup.Name, TagGroup.Address, TagGroup.History, TagGroup.Relationship, TagGroup.Other,
	};

	private readonly Dictionary<int, GenTagType> _tagTypesByNumber = new Dictionary<int, GenTagType>();
	/// <summary>
	/// Families by couple key, a pair of person IDs with 0 for a missing parent, filled only by
	/// GetCouple.
	/// </summary>
	private readonly Dictionary<(int, int), Family> _couples = new Dictionary<(int, int), Family>();

	public RecordList<Person> People { get; } = new RecordList<Person>();

	public RecordList<Family> Families { get; } = new RecordList<Family>();

	public RecordList<Place> Places { get; } = new RecordList<Place>();

	public GenTagTypes TagTypes { get; } = new GenTagTypes();

	public void Convert(TmgTables tables, RecordList<Source> sources)
	{
		ConvertTagTypes(tables);
		foreach (TmgPlaceRow row in tables.Places)
		{
			var place = new Place(row.Number);
			string[] values = row.Parts;
			for (int i = 0; i < values.Length; i++)
			{
				place.Parts[TmgPlaceRow.PartNames[i]] = values[i];
			}
			Places.Add(place);
		}
		foreach (TmgPersonRow row in tables.People)
		{
			// Only "M" and "F" are kept; any other text, empty included, becomes '?'.
			var person = new Person(row.PersonNumber) { Gender = row.Sex is "M" or "F" ? row.Sex[0] : '?' };
			if (row.Living is "Y" or "N")
			{
				person.Living = row.Living == "Y";
			}
			foreach (KeyValuePair<string, string> flag in row.Flags)
			{
				person.Attributes[flag.Key] = flag.Value;
			}
			People.Add(person);
		}

		// Citations grouped by owner kind and number: names use "N", events "E", and a key with no
		// citations yields an empty sequence.
		var citations = tables.Citations.ToLookup(c => (c.OwnerType, c.Owner));
		// Primary rows sort first (true above false), so a primary name is set before another name
		// can fill an empty one; names of people not loaded, such as another data set's, are
		// skipped.
		foreach (TmgNameRow row in tables.Names.OrderByDescending(n => n.Primary))
		{
			if (People.TryGetItem(row.Person, out Person person))
			{
				ConvertName(row, person, citations[("N", row.Number)], sources);
			}
		}
		var witnesses = tables.Witnesses.ToLookup(w => w.Event);
		foreach (TmgEventRow row in tables.Events)
		{
			ConvertEvent(row, witnesses[row.Number], citations[("E", row.Number)], sources);
		}
		ConvertRelationships(tables);
		foreach (Person person in People)
		{
			TagSort.SortByDate(person.Tags);
		}
	}

	private void ConvertTagTypes(TmgTables tables)
	{
		foreach (TmgTagTypeRow row in tables.TagTypes)
		{
			// Group numbers 1 to 10 index Groups, e.g. 3 gives Death; 0, negative or larger
			// numbers give Other.
			var tagType = new GenTagType(row.Name, row.Group > 0 && row.Group < Groups.Length ? Groups[row.Group] : TagGroup.Other, row.Name)
			{
				GedcomTag = row.GedcomTag,
			};
			if (row.Sentence.Length > 0)
			{
				tagType.AddRole(new Role("Principal", "Principal") { AllTemplate = new RoleTemplate(row.Sentence), IsFromGedcom = true });
			}
			_tagTypesByNumber[row.Number] = tagType;
			TagTypes.AddTagType(tagType);
		}
	}

	/// <summary>
	/// An unknown number gives a new type named after the group; it is not stored in
	/// _tagTypesByNumber or TagTypes, so each call makes another.
	/// </summary>
	private GenTagType GetTagType(int number, TagGroup group) =>
		_tagTypesByNumber.TryGetValue(number, out GenTagType tagType) ? tagType : new GenTagType(group.ToString(), group, group.ToString());

	private void ConvertName(TmgNameRow row, Person person, IEnumerable<TmgCitationRow> citations, RecordList<Source> sources)
	{
		var name = new TagName(GetTagType(row.TagType, TagGroup.Name)) { ID = row.Number, Person = person, Date = TmgDate.Parse(row.Date) };
		// Only the first comma splits: "Smith, John" gives Surname "Smith" and Given "John"; with
		// no comma all of it is the surname.
		int comma = row.SurnameGiven.IndexOf(',');
		name.Parts["Surname"] = (comma < 0 ? row.SurnameGiven : row.SurnameGiven.Substring(0, comma)).Trim();
		name.Parts["Given"] = comma < 0 ? string.Empty : row.SurnameGiven.Substring(comma + 1).Trim();
		name.Participants.Add(new Participant(person, ParticipantCode.Primary, true, "Principal"));
		AddCitations(name, citations, sources);
		person.Tags.Add(name);
		// A primary name always becomes the person's name, any other name only when the current
		// one has no parts.
		if (row.Primary || person.Name.Parts.Count == 0)
		{
			person.Name = name;
		}
	}

	private void ConvertEvent(TmgEventRow row, IEnumerable<TmgWitnessRow> witnesses, IEnumerable<TmgCitationRow> citations, RecordList<Source> sources)
	{
		GenTagType tagType = GetTagType(row.TagType, TagGroup.Other);
		var tag = new TagEvent(tagType) { ID = row.Number, Date = TmgDate.Parse(row.Date), Place = Places.GetItemOrNull(row.Place) };
		if (row.Memo.Length > 0)
		{
			// The memo, and its parts split at "||" as NOTE1, NOTE2…
			tag.Memo["NOTE"] = row.Memo;
			// E.g. "a || b" gives NOTE "a || b", NOTE1 "a" and NOTE2 "b"; a memo without "||" gets
			// only NOTE.
			string[] parts = row.Memo.Split(new[] { "||" }, StringSplitOptions.None);
			for (int i = 0; parts.Length > 1 && i < parts.Length; i++)
			{
				tag.Memo["NOTE" + (i + 1)] = parts[i].Trim();
			}
		}
		var principals = new List<Person>();
		// A number of 0, or one outside the loaded people, adds no principal.
		foreach (int number in new[] { row.Person1, row.Person2 })
		{
			if (number > 0 && People.TryGetItem(number, out Person person))
			{
				tag.Participants.Add(new Participant(person, ParticipantCode.Primary, true, "Principal"));
				person.Tags.Add(tag);
				principals.Add(person);
			}
		}
		foreach (TmgWitnessRow witness in witnesses)
		{
			// A witness who is also a principal is skipped, so the tag is not added to that person
			// twice.
			if (People.TryGetItem(witness.Person, out Person person) && !principals.Contains(person))
			{
				tag.Participants.Add(new Participant(person, ParticipantCode.Event, false, witness.Role.Length > 0 ? witness.Role : "Witness")
				{
					Sentence = witness.Sentence,
					IsPrimary = witness.Primary,
				});
				person.Tags.Add(tag);
				if (witness.Memo.Length > 0)
				{
					tag.Memo["@" + person.ID + "@"] = witness.Memo;
				}
			}
		}
		AddCitations(tag, citations, sources);
		// Only a marriage or divorce with two found principals makes a couple family, and only the
		// first marriage event found for it is kept.
		if ((tagType.Group == TagGroup.MarriageEvent || tagType.Group == TagGroup.Divorce) && principals.Count == 2)
		{
			Family family = GetCouple(principals[0], principals[1]);
			if (tagType.Group == TagGroup.MarriageEvent && family.Marriage == null)
			{
				family.Marriage = tag;
			}
		}
	}

	private static void AddCitations(Tag tag, IEnumerable<TmgCitationRow> citations, RecordList<Source> sources)
	{
		foreach (TmgCitationRow row in citations)
		{
			var citation = new Citation(sources.GetItemOrNull(row.Source));
			citation.Parts["Page"] = row.Detail;
			tag.Citations.Add(citation);
		}
	}

	/// <summary>Each child's primary parents make a family; other parents one each with the child.</summary>
	private void ConvertRelationships(TmgTables tables)
	{
		foreach (var child in tables.Relationships.GroupBy(r => r.Child))
		{
			if (!People.TryGetItem(child.Key, out Person person))
			{
				continue;
			}
			var primary = child.Where(r => r.Primary).Select(r => People.GetItemOrNull(r.Parent)).Where(p => p != null).ToList();
			// The first primary parent not marked female is the father, so one of unknown sex
			// counts as father; the mother is the first other primary parent.
			Person? father = primary.FirstOrDefault(p => p!.Gender != 'F');
			Person? mother = primary.FirstOrDefault(p => p != father);
			if (father != null || mother != null)
			{
				GetCouple(father, mother).AddChild(person);
				person.Families.Add(GetCouple(father, mother));
			}
			foreach (TmgRelationshipRow row in child.Where(r => !r.Primary))
			{
				if (People.TryGetItem(row.Parent, out Person parent))
				{
					// Each non-primary parent gets a one-parent family, on the mother's side if
					// female and the father's otherwise, with the child marked non-primary.
					Family family = GetCouple(parent.Gender == 'F' ? null : parent, parent.Gender == 'F' ? parent : null);
					family.AddChild(person).IsPrimary = false;
					person.Families.Add(family);
				}
			}
		}
	}

	/// <summary>The family of the couple (either may be null), made the first time.</summary>
	private Family GetCouple(Person? first, Person? second)
	{
		// Puts a man first and a woman second, so a couple gives the same key in either order;
		// e.g. IDs 7 (F) and 3 (M) give (3, 7).
		if (first?.Gender == 'F' || second?.Gender == 'M')
		{
			(first, second) = (second, first);
		}
		var key = (first?.ID ?? 0, second?.ID ?? 0);
		if (!_couples.TryGetValue(key, out Family family))
		{
			// Families.Add raises HighestID, so IDs count up: after families 1 and 2 the next is
			// 3.
			family = new Family(Families.HighestID + 1);
			foreach (Person? parent in new[] { first, second })
			{
				if (parent != null)
				{
					family.AddParent(parent);
					parent.Families.Add(family);
				}
			}
			_couples.Add(key, family);
			Families.Add(family);
		}
		return family;
	}
}
