/*
 * One row of the place table; LoadValues fills the number and five text parts by column position,
 * and Parts hands them to PersonConverter.
 */
using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>A place (table _P: RECNO, DETAIL, CITY, COUNTY, STATE, COUNTRY).</summary>
public sealed class TmgPlaceRow : TmgRow
{
	/// <summary>
	/// Must stay in the order of Parts: PersonConverter names the value at index i with the name at
	/// index i, e.g. Parts[1], the city, as "City".
	/// </summary>
	internal static readonly string[] PartNames = { "Detail", "City", "County", "State", "Country" };

	[XBaseColumn(Field = "RECNO", Index = 0)] public int Number { get; set; }
	[XBaseColumn(Field = "DETAIL", Index = 1)] public string Detail { get; set; } = string.Empty;
	[XBaseColumn(Field = "CITY", Index = 2)] public string City { get; set; } = string.Empty;
	[XBaseColumn(Field = "COUNTY", Index = 3)] public string County { get; set; } = string.Empty;
	[XBaseColumn(Field = "STATE", Index = 4)] public string State { get; set; } = string.Empty;
	[XBaseColumn(Field = "COUNTRY", Index = 5)] public string Country { get; set; } = string.Empty;

	public override int ID => Number;

	public string[] Parts => new[] { Detail, City, County, State, Country };

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		Number = Int(xbRecord, 0);
		Detail = Text(xbRecord, 1);
		City = Text(xbRecord, 2);
		County = Text(xbRecord, 3);
		State = Text(xbRecord, 4);
		Country = Text(xbRecord, 5);
	}
}
