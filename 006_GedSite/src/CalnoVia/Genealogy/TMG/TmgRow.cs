using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>
/// A row of a TMG table read through <see cref="XBaseRecordFromClass{T}"/>. A column missing
/// from the table reads as "" or 0, so tables of older TMG versions load too.
/// </summary>
public abstract class TmgRow : IXBaseRowClass
{
	public abstract int ID { get; }

	public bool Skip => false;

	public abstract void LoadValues(IXBaseRecord xbRecord);

	protected static string Text(IXBaseRecord xbRecord, int index) =>
		index < xbRecord.Fields.Count ? xbRecord.Fields[index]?.ToString()?.Trim() ?? string.Empty : string.Empty;

	protected static int Int(IXBaseRecord xbRecord, int index) =>
		int.TryParse(Text(xbRecord, index).Split('.')[0], out int value) ? value : 0;

	protected static bool Flag(IXBaseRecord xbRecord, int index) => Text(xbRecord, index) is "T" or "Y" or "1";
}
