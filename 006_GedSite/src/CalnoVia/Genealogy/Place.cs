using System.Text;
using System.Text.RegularExpressions;

namespace CalnoVia.Genealogy;

/// <summary>
/// A place: its named parts in order (from the largest part last, as written: "Detail, City,
/// County, State, Country"), an optional position and exhibits. An event with several places
/// chains them through <see cref="NextPlace"/>, numbered by <see cref="EventPlaceIndex"/>.
/// </summary>
public class Place : IHasID, IHasExhibits
{
	private static readonly Regex EmptyParts = new Regex(@"^[\s,]+|[\s,]+$|(?<=,)[\s,]*,|\s+(?=,)", RegexOptions.Compiled);

	public Place(int id)
	{
		ID = id;
	}

	/// <summary>Makes a place from a comma-separated name (as in GEDCOM): its parts are named Part1, Part2…</summary>
	public Place(int id, string name)
		: this(id)
	{
		var parts = (name ?? string.Empty).Split(',');
		for (int i = 0; i < parts.Length; i++)
		{
			Parts["Part" + (i + 1)] = parts[i].Trim();
		}
	}

	public int ID { get; }

	public NamedParts Parts { get; } = new NamedParts();

	public LatLong? LatLong { get; set; }

	public bool HasLatLong => LatLong != null;

	public Exhibits Exhibits { get; } = new Exhibits();

	/// <summary>The part names, in order, of the data's own place style; null when the standard format is used.</summary>
	public string[]? CustomFormat { get; set; }

	public bool HasCustomFormatter => CustomFormat != null;

	/// <summary>The number of this place among the places of an event (1 for the first).</summary>
	public int EventPlaceIndex { get; set; } = 1;

	/// <summary>The next place of the same event, or null.</summary>
	public Place? NextPlace { get; set; }

	public string Format(IPartsFormat format)
	{
		var sb = new StringBuilder();
		(format ?? new FormatPlaceStandard()).Format(sb, Parts);
		return sb.ToString();
	}

	/// <summary>
	/// Gets whether the place has a part that takes "at" rather than "in" (a detail or addressee).
	/// </summary>
	public bool HasAtPart(bool includeDetail)
	{
		return includeDetail && FormatPlaceStandard.DetailParts.Any(name => Parts[name].Trim().Length > 0);
	}

	/// <summary>
	/// Removes empty parts and the spaces before commas from a formatted place (", Boston, , MA" gives "Boston, MA").
	/// </summary>
	public static string GetCleanedPlace(string place)
	{
		if (string.IsNullOrEmpty(place))
		{
			return string.Empty;
		}
		string previous;
		do
		{
			previous = place;
			place = EmptyParts.Replace(place, string.Empty);
		}
		while (place != previous);
		return place.Trim();
	}

	public override string ToString() => Format(new FormatPlaceStandard());
}
