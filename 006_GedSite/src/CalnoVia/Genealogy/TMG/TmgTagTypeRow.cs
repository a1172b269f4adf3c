/*
 * One tag-type row, filled by LoadValues by column position, from which PersonConverter builds a
 * tag type.
 */
using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>A tag type (table _T: ETYPENUM, ETYPENAME, GEDCOM_TAG, ETGROUP, TSENTENCE memo).</summary>
public sealed class TmgTagTypeRow : TmgRow
{
	[XBaseColumn(Field = "ETYPENUM", Index = 0)] public int Number { get; set; }
	[XBaseColumn(Field = "ETYPENAME", Index = 1)] public string Name { get; set; } = string.Empty;
	[XBaseColumn(Field = "GEDCOM_TAG", Index = 2)] public string GedcomTag { get; set; } = string.Empty;
	/// <summary>
	/// PersonConverter maps 1 to 10 through its Groups table and any other number to Other.
	/// </summary>
	[XBaseColumn(Field = "ETGROUP", Index = 3)] public int Group { get; set; }
	[XBaseColumn(Field = "TSENTENCE", Index = 4)] public string Sentence { get; set; } = string.Empty;

	public override int ID => Number;

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		Number = Int(xbRecord, 0);
		Name = Text(xbRecord, 1);
		GedcomTag = Text(xbRecord, 2);
		Group = Int(xbRecord, 3);
		// A non-empty sentence becomes the Principal role's sentence for anyone.
		Sentence = Text(xbRecord, 4);
	}
}
