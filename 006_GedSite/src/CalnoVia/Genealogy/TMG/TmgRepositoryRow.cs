/*
 * One repository row, filled by LoadValues by column position; missing columns read as 0 or "",
 * and RepositoryConverter copies Name and Address into the repository's parts.
 */
using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>A repository (table _R: RECNO, NAME, ADDRESS).</summary>
public sealed class TmgRepositoryRow : TmgRow
{
	[XBaseColumn(Field = "RECNO", Index = 0)] public int Number { get; set; }
	[XBaseColumn(Field = "NAME", Index = 1)] public string Name { get; set; } = string.Empty;
	[XBaseColumn(Field = "ADDRESS", Index = 2)] public string Address { get; set; } = string.Empty;

	public override int ID => Number;

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		Number = Int(xbRecord, 0);
		Name = Text(xbRecord, 1);
		Address = Text(xbRecord, 2);
	}
}
