using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>A person (table _$: PER_NO, SEX M/F/?, LIVING Y/N/?, DSID, and the columns of the project's flags).</summary>
public sealed class TmgPersonRow : TmgRow
{
	[XBaseColumn(Field = "PER_NO", Index = 0)] public int PersonNumber { get; set; }
	[XBaseColumn(Field = "SEX", Index = 1)] public string Sex { get; set; } = string.Empty;
	[XBaseColumn(Field = "LIVING", Index = 2)] public string Living { get; set; } = string.Empty;
	[XBaseColumn(Field = "DSID", Index = 3)] public int DSID { get; set; }

	/// <summary>The values of the flags read as extra columns (from index <see cref="FirstFlagIndex"/>), by flag name.</summary>
	public Dictionary<string, string> Flags { get; } = new Dictionary<string, string>();

	public const int FirstFlagIndex = 4;

	public override int ID => PersonNumber;

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		PersonNumber = Int(xbRecord, 0);
		Sex = Text(xbRecord, 1);
		Living = Text(xbRecord, 2);
		DSID = Int(xbRecord, 3);
		for (int i = FirstFlagIndex; i < xbRecord.Fields.Count; i++)
		{
			if (xbRecord.Fields[i] is IXBaseField field)
			{
				Flags[field.Name] = Text(xbRecord, i);
			}
		}
	}
}
