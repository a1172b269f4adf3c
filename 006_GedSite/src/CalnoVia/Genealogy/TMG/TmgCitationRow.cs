using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>A citation (table _S: MAJSOURCE master source, STYPE owner kind E event/N name/F relationship, SUBNUM owner, CITDETAIL).</summary>
public sealed class TmgCitationRow : TmgRow
{
	[XBaseColumn(Field = "MAJSOURCE", Index = 0)] public int Source { get; set; }
	[XBaseColumn(Field = "STYPE", Index = 1)] public string OwnerType { get; set; } = string.Empty;
	[XBaseColumn(Field = "SUBNUM", Index = 2)] public int Owner { get; set; }
	[XBaseColumn(Field = "CITDETAIL", Index = 3)] public string Detail { get; set; } = string.Empty;

	public override int ID => Owner;

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		Source = Int(xbRecord, 0);
		OwnerType = Text(xbRecord, 1);
		Owner = Int(xbRecord, 2);
		Detail = Text(xbRecord, 3);
	}
}
