/*
 * One parent/child row, filled by LoadValues by column position; PersonConverter groups rows by
 * Child and uses Primary to pick the parents that share a family.
 */
using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>A parent/child relationship (table _F: CHILD, PARENT, PTYPE tag type, PRIMARY).</summary>
public sealed class TmgRelationshipRow : TmgRow
{
	[XBaseColumn(Field = "CHILD", Index = 0)] public int Child { get; set; }
	[XBaseColumn(Field = "PARENT", Index = 1)] public int Parent { get; set; }
	[XBaseColumn(Field = "PTYPE", Index = 2)] public int TagType { get; set; }
	[XBaseColumn(Field = "PRIMARY", Index = 3)] public bool Primary { get; set; }

	public override int ID => Child;

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		Child = Int(xbRecord, 0);
		Parent = Int(xbRecord, 1);
		TagType = Int(xbRecord, 2);
		// Any text but "T", "Y" or "1" is false.
		Primary = Flag(xbRecord, 3);
	}
}
