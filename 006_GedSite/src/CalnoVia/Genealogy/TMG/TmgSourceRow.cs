/*
 * One master-source row; LoadValues fills the number and five text columns by position, and Parts
 * hands the texts to SourceConverter.
 */
using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>A master source (table _M: MAJNUM, TITLE, ABBREV, AUTHOR, PUBINFO, TEXT memo).</summary>
public sealed class TmgSourceRow : TmgRow
{
	/// <summary>
	/// Must stay in the order of Parts, since SourceConverter names each value by the part name at
	/// the same index, e.g. Parts[2], the author, as "Author".
	/// </summary>
	internal static readonly string[] PartNames = { "Title", "Abbreviation", "Author", "Publication", "Text" };

	[XBaseColumn(Field = "MAJNUM", Index = 0)] public int Number { get; set; }
	[XBaseColumn(Field = "TITLE", Index = 1)] public string Title { get; set; } = string.Empty;
	[XBaseColumn(Field = "ABBREV", Index = 2)] public string Abbreviation { get; set; } = string.Empty;
	[XBaseColumn(Field = "AUTHOR", Index = 3)] public string Author { get; set; } = string.Empty;
	[XBaseColumn(Field = "PUBINFO", Index = 4)] public string Publication { get; set; } = string.Empty;
	[XBaseColumn(Field = "TEXT", Index = 5)] public string SourceText { get; set; } = string.Empty;

	public override int ID => Number;

	public string[] Parts => new[] { Title, Abbreviation, Author, Publication, SourceText };

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		// A missing column reads as 0 or "", so a table lacking a column still loads.
		Number = Int(xbRecord, 0);
		Title = Text(xbRecord, 1);
		Abbreviation = Text(xbRecord, 2);
		Author = Text(xbRecord, 3);
		Publication = Text(xbRecord, 4);
		SourceText = Text(xbRecord, 5);
	}
}
