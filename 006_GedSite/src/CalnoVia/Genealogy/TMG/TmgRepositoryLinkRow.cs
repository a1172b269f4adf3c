using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>A source kept in a repository (table _W: MNUMBER master source, RNUMBER repository, PRIMARY).</summary>
public sealed class TmgRepositoryLinkRow : TmgRow
{
	[XBaseColumn(Field = "MNUMBER", Index = 0)] public int Source { get; set; }
	[XBaseColumn(Field = "RNUMBER", Index = 1)] public int Repository { get; set; }
	[XBaseColumn(Field = "PRIMARY", Index = 2)] public bool Primary { get; set; }

	public override int ID => Source;

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		Source = Int(xbRecord, 0);
		Repository = Int(xbRecord, 1);
		Primary = Flag(xbRecord, 2);
	}
}
