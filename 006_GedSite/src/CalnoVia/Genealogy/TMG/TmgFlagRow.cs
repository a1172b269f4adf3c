using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>A person flag the project defines (table _C: FLAGNAME label, FLAGFIELD the column of table _$ that holds it, DSID).</summary>
public sealed class TmgFlagRow : TmgRow
{
	[XBaseColumn(Field = "FLAGNAME", Index = 0)] public string Name { get; set; } = string.Empty;
	[XBaseColumn(Field = "FLAGFIELD", Index = 1)] public string Field { get; set; } = string.Empty;
	[XBaseColumn(Field = "DSID", Index = 2)] public int DSID { get; set; }

	public override int ID => DSID;

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		Name = Text(xbRecord, 0);
		Field = Text(xbRecord, 1);
		DSID = Int(xbRecord, 2);
	}
}
