/*
 * Turns a parsed GEDCOM document into the genealogy model in two passes. The first pass creates an
 * empty object for each INDI, FAM, SOUR, REPO and OBJE record and keys it by its cross-reference
 * id, so the second pass can resolve any pointer whatever the record order. The second pass walks
 * the top-level records and fills in people, families, sources and repositories. While it does, it
 * builds tags through a shared tag-type set, tag ID counter and place dictionary, and reports
 * progress. Finally each person's tags are sorted by date and every list is stored in Database,
 * People last.
 */
using System.ComponentModel;
using System.Reflection;
using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Criteria;
using CalnoVia.Properties;
using CalnoVia.Utility;

namespace CalnoVia.GEDCOM;

/// <summary>
/// Converts the records of a <see cref="GedDocument"/> into the genealogy model (<see cref="Database"/>):
/// INDI records into people with their names and tags, FAM records into families and their events,
/// SOUR and REPO records into sources and repositories, OBJE records and links into exhibits.
/// </summary>
/// <remarks>
/// A record's ID is the number in its cross-reference id ("I12" gives 12); records without one, or
/// whose number is taken, get the next free ID. Tags are the INDI/FAM lines whose tag the loader rules
/// name (<see cref="GedDocument.TagRules"/>), EVEN/FACT lines (typed by their TYPE), and custom "_" lines
/// that have a DATE or PLAC. A tag's value (a person's or family's NOTE: its text) goes in Memo["Text"], its notes in Memo["NOTE"]; _SHAR lines add
/// the people they point at as witnesses (role from ROLE). Families are made from FAM records.
/// </remarks>
public class ConvertFromGedcom
{
	private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	private readonly GedDocument _document;
	private readonly GenDateParser _dateParser = new GenDateParser();
	private readonly GenTagTypes _tagTypes = new GenTagTypes();
	/// <summary>
	/// These map a cross-reference id to the object made for it in the first pass; the second pass
	/// resolves HUSB, WIFE, CHIL, REPO, SOUR, _SHAR and OBJE pointers through them.
	/// </summary>
	private readonly Dictionary<string, Person> _people = new Dictionary<string, Person>();
	private readonly Dictionary<string, Family> _families = new Dictionary<string, Family>();
	private readonly Dictionary<string, Source> _sources = new Dictionary<string, Source>();
	private readonly Dictionary<string, Repository> _repositories = new Dictionary<string, Repository>();
	private readonly Dictionary<string, Exhibit> _exhibits = new Dictionary<string, Exhibit>();
	/// <summary>
	/// Places are keyed by their full PLAC text, so the same text on any line yields one shared
	/// Place.
	/// </summary>
	private readonly Dictionary<string, Place> _places = new Dictionary<string, Place>();
	/// <summary>
	/// Holds both OBJE records and OBJE lines given in place; each new exhibit ID comes from its
	/// HighestID.
	/// </summary>
	private readonly RecordList<Exhibit> _allExhibits = new RecordList<Exhibit>();
	/// <summary>
	/// One counter serves names and events of people and families alike, so tag IDs never repeat
	/// within a conversion; the first tag gets 1.
	/// </summary>
	private int _tagID;

	/// <param name="propertiesContext">The project's properties (no loading option reads them yet).</param>
	public ConvertFromGedcom(GedDocument document, PropertiesContext propertiesContext)
	{
		_document = document;
	}

	public event ProgressChangedEventHandler? ProgressChanged;

	/// <summary>Converts the records and fills <see cref="Database"/>.</summary>
	/// <param name="rtPath">The runtime folder (not needed by the conversion so far).</param>
	/// <param name="sourceParser">The parser of the application's source templates (a
	/// CalnoVia.VariableFormatter.Parser, typed object because that assembly is above this one), or null.</param>
	/// <param name="sourceDispatcher">The dispatcher of the application's source templates (an IVariableDispatcher), or null.</param>
	public void ConvertRecords(RuntimeConfigurationPath rtPath, object? sourceParser, object? sourceDispatcher)
	{
		// Tag types for the loader rules are registered before any record is read, because
		// GetTagType finds a rule's type in this set by the rule's name.
		foreach (GedTagRule rule in _document.TagRules.Values)
		{
			_tagTypes.AddTagType(new GenTagType(rule.Name, ParseGroup(rule.Group), rule.Label) { GedcomTag = rule.Tag });
		}

		// First the records that others point at, so that every pointer finds its object.
		var people = MakeRecords("INDI", id => new Person(id), _people);
		var families = MakeRecords("FAM", id => new Family(id), _families);
		var sources = MakeRecords("SOUR", id => new Source(id), _sources);
		var repositories = MakeRecords("REPO", id => new Repository(id), _repositories);
		foreach (GedElement record in _document.Children.Where(r => r.Tag == "OBJE" && r.Xref.Length > 0))
		{
			// Each OBJE record takes one more than the highest exhibit ID so far, so IDs follow
			// document order and ignore the xref number.
			Exhibit exhibit = MakeExhibit(record, _allExhibits.HighestID + 1);
			_exhibits[record.Xref] = exhibit;
			_allExhibits.Add(exhibit);
		}

		int done = 0;
		int percent = 0;
		foreach (GedElement record in _document.Children)
		{
			switch (record.Tag)
			{
				case "INDI":
					ConvertPerson(record, _people[record.Xref]);
					break;
				case "FAM":
					ConvertFamily(record, _families[record.Xref]);
					break;
				case "SOUR":
					ConvertSource(record, _sources[record.Xref]);
					break;
				case "REPO":
					ConvertParts(record, _repositories[record.Xref].Parts, new Dictionary<string, string> { ["NAME"] = "Name", ["ADDR"] = "Address" });
					break;
				case "HEAD":
					if (_document.SourceApplication.Length == 0)
					{
						_document.SourceApplication = record.ChildValue("SOUR");
					}
					break;
			}
			// Whole percent of top-level records done, e.g. 3 of 200 gives 300 / 200 = 1; the
			// event fires only when that whole number changes.
			int now = ++done * 100 / _document.Children.Count;
			if (now != percent)
			{
				percent = now;
				ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(now, null));
			}
		}

		// Sorting waits until every record is converted, because family events and _SHAR witnesses
		// add tags to people after their own INDI record was read.
		foreach (Person person in people)
		{
			TagSort.SortByDate(person.Tags);
		}
		Database.TagTypes = _tagTypes;
		Database.Families = families;
		Database.Sources = sources;
		Database.Repositories = repositories;
		Database.Exhibits = _allExhibits;
		var places = new RecordList<Place>();
		foreach (Place place in _places.Values)
		{
			places.Add(place);
		}
		Database.Places = places;
		Database.SourceApplication = _document.SourceApplication;
		Database.People = people;
		log.Info("Converted {0} people, {1} families, {2} sources", people.Count, families.Count, sources.Count);
	}

	#region Records

	private RecordList<T> MakeRecords<T>(string tag, Func<int, T> make, Dictionary<string, T> byXref) where T : class, IHasID
	{
		var list = new RecordList<T>();
		// Records whose xref has a usable number keep it, e.g. I12 gives 12. Records with no
		// number, or a number already taken, wait in pending and get the next ID above the highest
		// only after all numbered records are placed, so they never take a number a later record
		// names.
		var records = _document.Children.Where(r => r.Tag == tag && r.Xref.Length > 0).ToList();
		var pending = new List<GedElement>();
		foreach (GedElement record in records)
		{
			int id = XrefNumber(record.Xref);
			if (id > 0 && !list.Contains(id))
			{
				T item = make(id);
				byXref[record.Xref] = item;
				list.Add(item);
			}
			else
			{
				pending.Add(record);
			}
		}
		foreach (GedElement record in pending)
		{
			T item = make(list.HighestID + 1);
			byXref[record.Xref] = item;
			list.Add(item);
		}
		return list;
	}

	private static int XrefNumber(string xref)
	{
		// Digits are collected from anywhere in the xref, so "I1F2" gives 12; only up to nine
		// digits are parsed, which always fit an int, and ten or more give 0.
		string digits = new string(xref.Where(char.IsDigit).ToArray());
		return digits.Length > 0 && digits.Length < 10 ? int.Parse(digits) : 0;
	}

	private void ConvertPerson(GedElement record, Person person)
	{
		// Only the first NAME line becomes person.Name; every NAME line is still added as a tag.
		bool primaryName = true;
		foreach (GedElement line in record.Children)
		{
			switch (line.Tag)
			{
				case "NAME":
					TagName name = MakeName(line, person);
					person.Tags.Add(name);
					if (primaryName)
					{
						person.Name = name;
						primaryName = false;
					}
					break;
				case "SEX":
					// Any value not starting with M or F, including an empty one, is stored as
					// '?'.
					person.Gender = line.Value.Length > 0 && (line.Value[0] == 'M' || line.Value[0] == 'F') ? line.Value[0] : '?';
					break;
				case "OBJE":
					AddExhibit(line, person.Exhibits, person);
					break;
				case "CHAN":
					GenDateRange changed = ParseDate(line.ChildValue("DATE"));
					// A CHAN date is used only when it is regular and has a year; a month or day
					// below 1 is raised to 1.
					if (changed.IsRegular && changed.Date1.Year > 0)
					{
						person.ChangeDate = new DateTimeDepth(new DateTime(changed.Date1.Year, Math.Max(1, changed.Date1.Month), Math.Max(1, changed.Date1.Day)), DateDepth.Day);
					}
					break;
				default:
					if (GetTagType(line) is GenTagType tagType)
					{
						TagEvent tag = MakeEvent(line, tagType);
						tag.Participants.Add(new Participant(person, ParticipantCode.Primary, true, "Principal"));
						person.Tags.Add(tag);
						// A value of Y only marks that the event happened and is not copied; any
						// other value also becomes the person's attribute under the tag type's
						// name, the last such line winning.
						if (line.Value.Length > 0 && line.Value != "Y")
						{
							person.Attributes[tagType.Name] = line.Value;
						}
					}
					break;
			}
		}
	}

	private TagName MakeName(GedElement line, Person person)
	{
		TagName name = new TagName(GetTagTypeByName("Name", TagGroup.Name)) { Person = person, ID = ++_tagID };
		string value = line.Value;
		// The surname sits between slashes: "John Paul /Lee/ Jr" gives Given "John Paul", Surname
		// "Lee", Suffix "Jr"; with one slash all after it is the surname; with none the whole
		// value is the given name.
		int slash = value.IndexOf('/');
		int slash2 = slash < 0 ? -1 : value.IndexOf('/', slash + 1);
		if (slash < 0)
		{
			name.Parts["Given"] = value.Trim();
		}
		else
		{
			name.Parts["Given"] = value.Substring(0, slash).Trim();
			name.Parts["Surname"] = (slash2 < 0 ? value.Substring(slash + 1) : value.Substring(slash + 1, slash2 - slash - 1)).Trim();
			name.Parts["Suffix"] = slash2 < 0 ? string.Empty : value.Substring(slash2 + 1).Trim();
		}
		// Sub-lines with a value overwrite the parts taken from the slashes, e.g. a GIVN line
		// replaces Given.
		ConvertParts(line, name.Parts, new Dictionary<string, string>
			{ ["NPFX"] = "Title", ["GIVN"] = "Given", ["NICK"] = "Nickname", ["SPFX"] = "SurnamePrefix", ["SURN"] = "Surname", ["NSFX"] = "Suffix" });
		name.Participants.Add(new Participant(person, ParticipantCode.Primary, true, "Principal"));
		AddDetails(line, name);
		return name;
	}

	private void ConvertFamily(GedElement record, Family family)
	{
		var parents = new List<Person>();
		foreach (GedElement line in record.Children)
		{
			// Members whose pointer names no INDI record are skipped without a message.
			if ((line.Tag == "HUSB" || line.Tag == "WIFE" || line.Tag == "CHIL") && _people.TryGetValue(line.Pointer, out Person? member))
			{
				if (line.Tag == "CHIL")
				{
					family.AddChild(member, ChildRole(line));
				}
				else
				{
					family.AddParent(member, line.Tag == "HUSB" ? "Husband" : "Wife");
					parents.Add(member);
				}
				member.Families.Add(family);
			}
		}
		// This second loop runs after all HUSB and WIFE lines are read, so each event gets every
		// parent even when an event line comes before them.
		foreach (GedElement line in record.Children)
		{
			if (line.Tag == "OBJE")
			{
				AddExhibit(line, family.Exhibits, family);
			}
			else if (line.Tag != "HUSB" && line.Tag != "WIFE" && line.Tag != "CHIL" && GetTagType(line) is GenTagType tagType)
			{
				TagEvent tag = MakeEvent(line, tagType);
				foreach (Person parent in parents)
				{
					// The same TagEvent object is added to each parent's tags, so the parents
					// share one event; any sex other than F gets the role Husband.
					tag.Participants.Add(new Participant(parent, ParticipantCode.Primary, true, parent.Gender == 'F' ? "Wife" : "Husband"));
					parent.Tags.Add(tag);
				}
				// Only the first event of the marriage group becomes the family's marriage; later
				// ones stay ordinary tags.
				if (tagType.Group == TagGroup.MarriageEvent && family.Marriage == null)
				{
					family.Marriage = tag;
				}
			}
		}
	}

	/// <summary>The child's relationship to the parents: the PEDI of the child's FAMC link to this family, else "Child".</summary>
	private string ChildRole(GedElement chil)
	{
		// Finds the child's own FAMC line pointing back at this family, e.g. PEDI "ADOPTED" gives
		// "Adopted"; no PEDI, or "birth", gives "Child".
		string familyXref = chil.Parent!.Xref;
		GedElement? famc = _document.GetRecord(chil.Pointer)?.FindAll("FAMC").FirstOrDefault(f => f.Pointer == familyXref);
		string pedigree = famc?.ChildValue("PEDI") ?? string.Empty;
		return pedigree.Length == 0 || pedigree.Equals("birth", StringComparison.OrdinalIgnoreCase)
			? "Child" : char.ToUpperInvariant(pedigree[0]) + pedigree.Substring(1).ToLowerInvariant();
	}

	private void ConvertSource(GedElement record, Source source)
	{
		// Keyword parts come first; a later NOTE line overwrites Parts["Note"], so with several
		// NOTE lines the last wins.
		ConvertParts(record, source.Parts, _document.SourceKeywords);
		foreach (GedElement line in record.Children)
		{
			if (line.Tag == "REPO" && _repositories.TryGetValue(line.Pointer, out Repository? repository))
			{
				source.Repository = repository;
			}
			else if (line.Tag == "NOTE")
			{
				source.Parts["Note"] = NoteText(line);
			}
			else if (line.Tag == "OBJE")
			{
				AddExhibit(line, source.Exhibits, source);
			}
		}
	}

	private void ConvertParts(GedElement record, NamedParts parts, Dictionary<string, string> names)
	{
		foreach (GedElement line in record.Children)
		{
			// Empty values are skipped and never clear a part already set; with repeated tags the
			// last non-empty value wins.
			if (names.TryGetValue(line.Tag, out string? part) && line.Value.Length > 0)
			{
				parts[part] = line.Value;
			}
		}
	}

	#endregion

	#region Tags

	private GenTagType? GetTagType(GedElement line)
	{
		// EVEN and FACT with a TYPE come before the rules: "1 EVEN" with "2 TYPE Census" makes or
		// reuses a tag type keyed Census; without a TYPE they fall through to the rule lookup.
		if ((line.Tag == "EVEN" || line.Tag == "FACT") && line.ChildValue("TYPE") is string type && type.Length > 0)
		{
			return GetTagTypeByName(type, TagGroup.Other, line.Tag);
		}
		if (_document.TagRules.TryGetValue(line.Tag, out GedTagRule? rule))
		{
			_tagTypes.TryGetTagTypeByKey(rule.Name, out GenTagType tagType);
			return tagType;
		}
		// An underscore tag counts only with a DATE or PLAC below it; the underscore is dropped
		// from the type name, so _MILT becomes MILT.
		if (line.Tag.StartsWith("_", StringComparison.Ordinal) && (line.Find("DATE") != null || line.Find("PLAC") != null))
		{
			return GetTagTypeByName(line.Tag.Substring(1), TagGroup.Other, line.Tag);
		}
		return null;
	}

	private GenTagType GetTagTypeByName(string name, TagGroup group, string gedcomTag = "")
	{
		// Tag types are shared by key, so the first line seen with a name decides the group and
		// GEDCOM tag for all later ones.
		if (!_tagTypes.TryGetTagTypeByKey(name, out GenTagType tagType))
		{
			tagType = new GenTagType(name, group, name) { GedcomTag = gedcomTag };
			_tagTypes.AddTagType(tagType);
		}
		return tagType;
	}

	private static TagGroup ParseGroup(string group) =>
		Enum.TryParse(group, true, out TagGroup result) ? result : TagGroup.None;

	private TagEvent MakeEvent(GedElement line, GenTagType tagType)
	{
		TagEvent tag = new TagEvent(tagType) { ID = ++_tagID, Date = ParseDate(line.ChildValue("DATE")) };
		if (line.Value.Length > 0 && line.Value != "Y")
		{
			// A NOTE line made into a tag stores its note text, resolved through any pointer,
			// instead of the raw value.
			tag.Memo["Text"] = line.Tag == "NOTE" ? NoteText(line) : line.Value;
		}
		if (line.Find("PLAC") is GedElement plac && plac.Value.Length > 0)
		{
			tag.Place = GetPlace(plac.Value);
		}
		AddDetails(line, tag);
		return tag;
	}

	/// <summary>Adds the line's notes, citations, exhibits and shared participants (_SHAR @I@ with a ROLE) to the tag.</summary>
	private void AddDetails(GedElement line, Tag tag)
	{
		foreach (GedElement child in line.Children)
		{
			switch (child.Tag)
			{
				case "_SHAR":
					if (_people.TryGetValue(child.Pointer, out Person? witness))
					{
						string role = child.ChildValue("ROLE");
						// A witness gets the same tag object in their own tags; without a ROLE the
						// role is Witness.
						tag.Participants.Add(new Participant(witness, ParticipantCode.Event, false, role.Length > 0 ? role : "Witness"));
						witness.Tags.Add(tag);
					}
					break;
				case "NOTE":
					string note = NoteText(child);
					// Several NOTE sub-lines are joined with newlines in their order.
					tag.Memo["NOTE"] = tag.Memo["NOTE"].Length > 0 ? tag.Memo["NOTE"] + "\n" + note : note;
					break;
				case "SOUR":
					tag.Citations.Add(MakeCitation(child));
					break;
				case "OBJE":
					AddExhibit(child, tag.Exhibits, tag);
					break;
			}
		}
	}

	private Citation MakeCitation(GedElement sour)
	{
		_sources.TryGetValue(sour.Pointer, out Source? source);
		Citation citation = new Citation(source);
		// The line's own text is kept only when it names no known source; a DATA TEXT sub-line
		// then overwrites it.
		if (source == null && sour.Value.Length > 0)
		{
			citation.Parts["Text"] = sour.Value;
		}
		ConvertParts(sour, citation.Parts, new Dictionary<string, string> { ["PAGE"] = "Page", ["QUAY"] = "Quality" });
		if (sour.Find("DATA") is GedElement data)
		{
			ConvertParts(data, citation.Parts, new Dictionary<string, string> { ["TEXT"] = "Text", ["DATE"] = "Date" });
		}
		foreach (GedElement child in sour.Children)
		{
			if (child.Tag == "NOTE")
			{
				citation.Parts["Note"] = NoteText(child);
			}
			else if (child.Tag == "OBJE")
			{
				AddExhibit(child, citation.Exhibits, citation);
			}
		}
		return citation;
	}

	private GenDateRange ParseDate(string value) => _dateParser.Parse(new GenDateRange(), value);

	private Place GetPlace(string name)
	{
		if (!_places.TryGetValue(name, out Place? place))
		{
			// Place IDs count up from 1 in order of first use.
			place = new Place(_places.Count + 1, name);
			_places.Add(name, place);
		}
		return place;
	}

	/// <summary>The text of a NOTE line, or of the NOTE record it points at.</summary>
	private string NoteText(GedElement note)
	{
		string text = note.Value;
		if (note.Pointer.Length > 0)
		{
			// A pointer to a missing NOTE record gives empty text; the document's note converter,
			// when set, then transforms the text.
			text = _document.GetRecord(note.Pointer)?.Value ?? string.Empty;
		}
		return _document.NoteTextConverter?.Convert(text) ?? text;
	}

	#endregion

	#region Exhibits

	/// <summary>Adds the exhibit of an OBJE line (a link to an OBJE record, or one in place, which gets the next ID) to the owner.</summary>
	private void AddExhibit(GedElement obje, Exhibits exhibits, IHasExhibits owner)
	{
		// Records are keyed by non-empty xrefs, so only a linked line can be found; a link to a
		// missing record is logged and dropped, and a line without a pointer becomes a new
		// exhibit.
		if (!_exhibits.TryGetValue(obje.Pointer, out Exhibit? exhibit))
		{
			if (obje.Pointer.Length > 0)
			{
				log.Warn("Line {0}: no OBJE record {1}", obje.LineNumber, obje.Value);
				return;
			}
			exhibit = MakeExhibit(obje, _allExhibits.HighestID + 1);
			_allExhibits.Add(exhibit);
		}
		// A linked record is shared, so _PRIM Y on any link marks it primary for every referer,
		// and no later link clears it.
		if (obje.ChildValue("_PRIM") == "Y")
		{
			exhibit.IsPrimary = true;
		}
		// Sequence is the 1-based position in this owner's list; a shared exhibit gets it
		// overwritten by each later link.
		exhibit.Sequence = exhibits.Count + 1;
		exhibits.Add(exhibit);
		exhibit.Referers.Add(owner);
	}

	private static Exhibit MakeExhibit(GedElement obje, int id)
	{
		// An OBJE without a FILE line is read from the OBJE line itself and has no path.
		GedElement file = obje.Find("FILE") ?? obje;
		string path = file == obje ? string.Empty : file.Value;
		// FORM and TITL under FILE take precedence over those under OBJE.
		string form = (file.ChildValue("FORM").Length > 0 ? file.ChildValue("FORM") : obje.ChildValue("FORM")).ToLowerInvariant();
		string title = file.ChildValue("TITL").Length > 0 ? file.ChildValue("TITL") : obje.ChildValue("TITL");
		bool online = path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
		// An address's file name is the part before its query.
		string fileName = online ? Path.GetFileName(path.Split('?', '#')[0]) : path;
		// FORM decides the type when present, else the extension; an address ending
		// "/photo.JPG?s=1" gives the file name photo.JPG and type Image.
		ExhibitType type = GetExhibitType(form.Length > 0 ? form : Path.GetExtension(fileName).TrimStart('.').ToLowerInvariant());
		Exhibit exhibit = type == ExhibitType.Image ? new ImageExhibit(id) : new Exhibit(id, type);
		exhibit.Title = title;
		if (online)
		{
			exhibit.Url = path;
			// An online media item: the key its address ends with, and its type, name the file the download button saves.
			exhibit.Attributes["RemoteId"] = Path.GetFileNameWithoutExtension(fileName);
			exhibit.Attributes["RemoteType"] = form.Length > 0 ? form : Path.GetExtension(fileName).TrimStart('.').ToLowerInvariant();
		}
		else
		{
			// Only local files set RawFilePath, so an online exhibit is not external.
			exhibit.RawFilePath = path;
		}
		exhibit.Note = obje.ChildValue("NOTE");
		exhibit.IsPrimary = obje.ChildValue("_PRIM") == "Y";
		return exhibit;
	}

	private static ExhibitType GetExhibitType(string form)
	{
		switch (form)
		{
			// Forms are matched lower-case and without a dot; an unlisted form gives Unknown.
			case "jpg": case "jpeg": case "png": case "gif": case "bmp": case "tif": case "tiff": case "svg": case "webp":
				return ExhibitType.Image;
			case "pdf": case "doc": case "docx": case "rtf": case "odt": case "htm": case "html":
				return ExhibitType.Document;
			case "txt":
				return ExhibitType.Text;
			case "mp3": case "wav": case "ogg": case "m4a":
				return ExhibitType.Audio;
			case "mp4": case "avi": case "mov": case "wmv": case "mkv":
				return ExhibitType.Video;
			default:
				return ExhibitType.Unknown;
		}
	}

	#endregion
}
