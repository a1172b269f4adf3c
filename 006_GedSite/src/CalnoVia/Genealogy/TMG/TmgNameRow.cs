/*
 * One row of the name table, filled by LoadValues by column position.
 */
using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>A name tag (table _N: RECNO, NPER person, ALTYPE tag type, PRIMARY, NDATE, SRNAMEDISP "Surname, Given").</summary>
public sealed class TmgNameRow : TmgRow
{
	[XBaseColumn(Field = "RECNO", Index = 0)] public int Number { get; set; }
	[XBaseColumn(Field = "NPER", Index = 1)] public int Person { get; set; }
	[XBaseColumn(Field = "ALTYPE", Index = 2)] public int TagType { get; set; }
	[XBaseColumn(Field = "PRIMARY", Index = 3)] public bool Primary { get; set; }
	[XBaseColumn(Field = "NDATE", Index = 4)] public string Date { get; set; } = string.Empty;
	[XBaseColumn(Field = "SRNAMEDISP", Index = 5)] public string SurnameGiven { get; set; } = string.Empty;

	public override int ID => Number;

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		Number = Int(xbRecord, 0);
		Person = Int(xbRecord, 1);
		TagType = Int(xbRecord, 2);
		// True only for the texts "T", "Y" or "1"; PersonConverter converts primary names first.
		Primary = Flag(xbRecord, 3);
		Date = Text(xbRecord, 4);
		// Kept whole as "Surname, Given"; PersonConverter splits it at the first comma.
		SurnameGiven = Text(xbRecord, 5);
	}
}
