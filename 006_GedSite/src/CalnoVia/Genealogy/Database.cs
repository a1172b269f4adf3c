namespace CalnoVia.Genealogy;

/// <summary>
/// The loaded genealogy data that the program reads: people, families, sources, repositories,
/// places, exhibits and tag types, and the name of the application that wrote the data.
/// </summary>
/// <remarks>
/// How a loader fills it (after <see cref="Clear"/>):
/// <list type="number">
/// <item>Tag types: <c>Database.TagTypes.AddTagType(new GenTagType(key, group, label))</c>, with roles
/// added by <c>tagType.AddRole(new Role(name, label) { AllTemplate = new RoleTemplate(sentence), … })</c>.</item>
/// <item>People: <c>var p = new Person(id) { Gender = 'M' }; Database.People.Add(p);</c> (or build a
/// <c>RecordList&lt;Person&gt;</c> and assign <c>Database.People</c>, which raises <see cref="PeopleChanged"/>).</item>
/// <item>Tags: <c>new TagEvent(tagType) { Date = …, SortDate = …, Place = place }</c> (or <c>new TagName(tagType) { Person = p }</c>
/// with <c>Parts["Given"]</c>, <c>Parts["Surname"]</c>…, set as <c>p.Name</c> when primary); add each participant
/// <c>tag.Participants.Add(new Participant(p, ParticipantCode.Primary, live: true, role))</c> (live = principal;
/// <c>IsPrimary</c> defaults to true) and add the tag to every participant's <c>Person.Tags</c>. Memo text goes in
/// <c>tag.Memo["Text"]</c> (GEDCOM NOTE in <c>tag.Memo["NOTE"]</c>), citations in <c>tag.Citations</c>, exhibits in
/// <c>tag.Exhibits</c>. Birth/Death/Father/Mother/Living are derived from tags and families unless set.</item>
/// <item>Families: <c>var f = new Family(id); f.AddParent(husband); f.AddChild(child); f.Marriage = marriageTag;</c>
/// then <c>Database.Families.Add(f)</c> and add f to each member's <c>Person.Families</c>.</item>
/// <item>Sources, repositories, places: <c>new Source(id)</c> with <c>Parts["Title"]</c>…, <c>new Repository(id)</c>,
/// <c>new Place(id, "City, County, State")</c> (or named parts), each added to its list here; a citation is
/// <c>new Citation(source)</c> with <c>Parts["Page"]</c>.</item>
/// <item>Exhibits: <c>new ImageExhibit(id) { RawFilePath = …, Title = …, IsPrimary = … }</c> or
/// <c>new Exhibit(id, ExhibitType.Text) { Note = … }</c>, added to the owner's <c>Exhibits</c>, the owner added to
/// <c>exhibit.Referers</c>, and the exhibit to <c>Database.Exhibits</c>.</item>
/// <item>Finally <c>Database.SourceApplication</c>.</item>
/// </list>
/// </remarks>
public static class Database
{
	private static RecordList<Person> _people = new RecordList<Person>();

	/// <summary>Raised when the people are replaced or cleared.</summary>
	public static event Action? PeopleChanged;

	public static RecordList<Person> People
	{
		get => _people;
		set
		{
			_people = value ?? new RecordList<Person>();
			PeopleChanged?.Invoke();
		}
	}

	public static RecordList<Family> Families { get; set; } = new RecordList<Family>();

	public static RecordList<Source> Sources { get; set; } = new RecordList<Source>();

	public static RecordList<Repository> Repositories { get; set; } = new RecordList<Repository>();

	public static RecordList<Place> Places { get; set; } = new RecordList<Place>();

	public static RecordList<Exhibit> Exhibits { get; set; } = new RecordList<Exhibit>();

	public static GenTagTypes TagTypes { get; set; } = new GenTagTypes();

	/// <summary>The people of the data's picklist (a chosen set to pick from); null when the data has none.</summary>
	public static List<Person>? Picklist { get; set; }

	/// <summary>The application that wrote the data (e.g. "TMG Project", a GEDCOM SOUR value).</summary>
	public static string SourceApplication { get; set; } = string.Empty;

	/// <summary>Whether any family has exhibits.</summary>
	public static bool HasFamilyExhibits => Families.Any(f => f.Exhibits.Count > 0);

	/// <summary>Empties the data.</summary>
	public static void Clear()
	{
		Families = new RecordList<Family>();
		Sources = new RecordList<Source>();
		Repositories = new RecordList<Repository>();
		Places = new RecordList<Place>();
		Exhibits = new RecordList<Exhibit>();
		TagTypes = new GenTagTypes();
		Picklist = null;
		SourceApplication = string.Empty;
		People = new RecordList<Person>();
	}

	/// <summary>
	/// Clears what a book run's filter left on the people (who is left out, whose details are limited).
	/// </summary>
	public static void ResetCriteria()
	{
		foreach (var person in People)
		{
			person.Included = PersonIncluded.Default;
			person.Limited = PersonLimited.Default;
		}
	}

	/// <summary>Gets every exhibit once: those listed here and those attached to people, families, tags, citations, sources and places.</summary>
	public static List<Exhibit> GetAllExhibits()
	{
		var all = new List<Exhibit>();
		var seen = new HashSet<Exhibit>();
		void Add(IEnumerable<Exhibit> exhibits)
		{
			foreach (var exhibit in exhibits)
			{
				if (seen.Add(exhibit))
				{
					all.Add(exhibit);
				}
			}
		}
		Add(Exhibits);
		foreach (var person in People)
		{
			Add(person.Exhibits);
			foreach (var tag in person.Tags)
			{
				Add(tag.Exhibits);
				foreach (var citation in tag.Citations)
				{
					Add(citation.Exhibits);
				}
			}
		}
		foreach (var family in Families)
		{
			Add(family.Exhibits);
		}
		foreach (var source in Sources)
		{
			Add(source.Exhibits);
		}
		foreach (var place in Places)
		{
			Add(place.Exhibits);
		}
		return all;
	}
}
