using System.Globalization;

namespace CalnoVia.Genealogy;

/// <summary>
/// A person of the data: names, sex, tags (events, names, notes), families, exhibits. A loader
/// sets the ID, Gender, Name, adds the tags (with this person as a participant) and the families;
/// Birth, Death, Father, Mother and Living are worked out from them unless the loader sets them.
/// </summary>
public class Person : IHasID, IHasExhibits
{
	/// <summary>A person with no death event who was born (or first seen) within this many years is taken as living.</summary>
	public const int LivingYears = 110;

	private TagEvent? _birth;
	private TagEvent? _death;
	private Person? _father;
	private Person? _mother;
	private bool? _living;

	public Person(int id)
	{
		ID = id;
	}

	public int ID { get; }

	/// <summary>'M', 'F' or '?'.</summary>
	public char Gender { get; set; } = '?';

	/// <summary>The primary name (an empty name when none).</summary>
	public TagName Name
	{
		get => _name ??= new TagName(null) { Person = this };
		set => _name = value;
	}
	private TagName? _name;

	public List<Tag> Tags { get; } = new List<Tag>();

	/// <summary>The families the person is a parent or a child in.</summary>
	public List<Family> Families { get; } = new List<Family>();

	public Exhibits Exhibits { get; } = new Exhibits();

	public PersonAttributes Attributes { get; } = new PersonAttributes();

	public DateTimeDepth ChangeDate { get; set; } = new DateTimeDepth(DateTime.MinValue, DateDepth.Unknown);

	public PersonIncluded Included { get; set; }

	public PersonLimited Limited { get; set; }

	/// <summary>The primary birth event: set by the loader, else the first birth tag in which the person is a primary principal.</summary>
	public TagEvent? Birth
	{
		get => _birth ?? FindEvent(TagGroup.Birth);
		set => _birth = value;
	}

	/// <summary>The primary death event, found like <see cref="Birth"/>.</summary>
	public TagEvent? Death
	{
		get => _death ?? FindEvent(TagGroup.Death);
		set => _death = value;
	}

	/// <summary>The primary father: set by the loader, else the male parent of the person's primary family as a child.</summary>
	public Person? Father
	{
		get => _father ?? FindParent('M');
		set => _father = value;
	}

	public Person? Mother
	{
		get => _mother ?? FindParent('F');
		set => _mother = value;
	}

	/// <summary>
	/// Whether the person is living: as the data says when it says so, else true when there is no
	/// death or burial event and no date of the person's principal events lies more than
	/// <see cref="LivingYears"/> years back (a person with no dates at all counts as living).
	/// </summary>
	public bool Living
	{
		get => _living ?? IsPresumedLiving(DateTime.Today.Year);
		set => _living = value;
	}

	public bool IsPresumedLiving(int currentYear)
	{
		int earliest = 0;
		foreach (var tag in Tags)
		{
			var participant = tag.Participants.Get(this);
			if (participant == null || !participant.IsPrincipal || tag.TagType == null)
			{
				continue;
			}
			if (tag.TagType.Group == TagGroup.Death || tag.TagType.Group == TagGroup.Burial)
			{
				return false;
			}
			int year = tag.Date?.Year ?? 0;
			if (year > 0 && (earliest == 0 || year < earliest))
			{
				earliest = year;
			}
		}
		return earliest == 0 || currentYear - earliest <= LivingYears;
	}

	public List<Family> GetFamiliesWhereParent() => Families.Where(f => f.Participants.IsParent(this)).ToList();

	public List<Family> GetFamiliesWhereChild() => Families.Where(f => f.Participants.IsChild(this)).ToList();

	private TagEvent? FindEvent(TagGroup group)
	{
		TagEvent? first = null;
		foreach (var tag in Tags)
		{
			if (tag is TagEvent tagEvent && tag.TagType?.Group == group)
			{
				var participant = tag.Participants.Get(this);
				if (participant != null && participant.IsPrincipal)
				{
					if (participant.IsPrimary)
					{
						return tagEvent;
					}
					first ??= tagEvent;
				}
			}
		}
		return first;
	}

	private Person? FindParent(char gender)
	{
		Person? found = null;
		foreach (var family in Families)
		{
			var child = family.Participants.Get(this);
			if (child == null || !child.IsChild)
			{
				continue;
			}
			foreach (var participant in family.Participants)
			{
				if (participant.IsParent && participant.Person != null && participant.Person.Gender == gender)
				{
					if (child.IsPrimary)
					{
						return participant.Person;
					}
					found ??= participant.Person;
				}
			}
		}
		return found;
	}

	/// <summary>
	/// Sorts people by the option of a list: by-birth, by-birth-desc, by-id, by-last-edited (latest
	/// first) or by-name (surname, then given names, in the culture's order). Ties keep ID order.
	/// </summary>
	public static void Sort(List<Person> people, string sortOption, CultureInfo culture)
	{
		var compareInfo = (culture ?? CultureInfo.InvariantCulture).CompareInfo;
		Comparison<Person> byID = (x, y) => x.ID.CompareTo(y.ID);
		Comparison<Person> comparison = (sortOption ?? string.Empty).ToLowerInvariant() switch
		{
			"by-id" => byID,
			"by-name" => (x, y) =>
			{
				int c = compareInfo.Compare(x.Name.Parts["Surname"], y.Name.Parts["Surname"], CompareOptions.IgnoreCase);
				return c != 0 ? c : compareInfo.Compare(x.Name.Parts["Given"], y.Name.Parts["Given"], CompareOptions.IgnoreCase);
			},
			"by-last-edited" => (x, y) => y.ChangeDate.DateTime.CompareTo(x.ChangeDate.DateTime),
			"by-birth-desc" => (x, y) => CompareBirth(y, x),
			_ => CompareBirth,
		};
		var sorted = people.OrderBy(p => p, Comparer<Person>.Create(comparison)).ThenBy(p => p.ID).ToList();
		people.Clear();
		people.AddRange(sorted);
	}

	/// <summary>Compares by birth (sort) date; people without a known birth come last.</summary>
	private static int CompareBirth(Person x, Person y)
	{
		var dx = x.Birth?.SortDate;
		var dy = y.Birth?.SortDate;
		bool kx = dx != null && dx.Year != 0;
		bool ky = dy != null && dy.Year != 0;
		if (kx && ky)
		{
			return dx!.CompareTo(dy);
		}
		return kx == ky ? 0 : (kx ? -1 : 1);
	}

	public override string ToString() => Name.Format() + " (" + ID + ")";
}
