using CalnoVia.Genealogy;
using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>A data set of a project (table _D: DSID, DSNAME).</summary>
public sealed class TmgDatasetsRow : TmgRow, IHasID
{
	[XBaseColumn(Field = "DSID", Index = 0)] public int DSID { get; set; }
	[XBaseColumn(Field = "DSNAME", Index = 1)] public string Name { get; set; } = string.Empty;

	public override int ID => DSID;

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		DSID = Int(xbRecord, 0);
		Name = Text(xbRecord, 1);
	}
}
