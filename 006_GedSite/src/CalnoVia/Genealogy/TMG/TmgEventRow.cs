/*
 * One row of the event table, filled by LoadValues from columns read by position.
 */
using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>An event tag (table _G: RECNO, ETYPE tag type, PER1 and PER2 principals, EDATE, PLACENUM, EFOOT memo).</summary>
public sealed class TmgEventRow : TmgRow
{
	[XBaseColumn(Field = "RECNO", Index = 0)] public int Number { get; set; }
	[XBaseColumn(Field = "ETYPE", Index = 1)] public int TagType { get; set; }
	[XBaseColumn(Field = "PER1", Index = 2)] public int Person1 { get; set; }
	[XBaseColumn(Field = "PER2", Index = 3)] public int Person2 { get; set; }
	[XBaseColumn(Field = "EDATE", Index = 4)] public string Date { get; set; } = string.Empty;
	[XBaseColumn(Field = "PLACENUM", Index = 5)] public int Place { get; set; }
	[XBaseColumn(Field = "EFOOT", Index = 6)] public string Memo { get; set; } = string.Empty;

	public override int ID => Number;

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		// A missing or unparsable column reads as 0 or "", and PersonConverter skips a principal
		// number of 0, so an event may have one principal or none.
		Number = Int(xbRecord, 0);
		TagType = Int(xbRecord, 1);
		Person1 = Int(xbRecord, 2);
		Person2 = Int(xbRecord, 3);
		Date = Text(xbRecord, 4);
		Place = Int(xbRecord, 5);
		Memo = Text(xbRecord, 6);
	}
}
