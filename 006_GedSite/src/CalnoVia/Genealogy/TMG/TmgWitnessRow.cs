using XBaseReader;

namespace CalnoVia.TMG;

/// <summary>A participant of an event other than its principals (table _E: EPER, GNUM event, PRIMARY, ROLE, WSENTENCE and WITMEMO memos).</summary>
public sealed class TmgWitnessRow : TmgRow
{
	[XBaseColumn(Field = "EPER", Index = 0)] public int Person { get; set; }
	[XBaseColumn(Field = "GNUM", Index = 1)] public int Event { get; set; }
	[XBaseColumn(Field = "PRIMARY", Index = 2)] public bool Primary { get; set; }
	[XBaseColumn(Field = "ROLE", Index = 3)] public string Role { get; set; } = string.Empty;
	[XBaseColumn(Field = "WSENTENCE", Index = 4)] public string Sentence { get; set; } = string.Empty;
	[XBaseColumn(Field = "WITMEMO", Index = 5)] public string Memo { get; set; } = string.Empty;

	public override int ID => Event;

	public override void LoadValues(IXBaseRecord xbRecord)
	{
		Person = Int(xbRecord, 0);
		Event = Int(xbRecord, 1);
		Primary = Flag(xbRecord, 2);
		Role = Text(xbRecord, 3);
		Sentence = Text(xbRecord, 4);
		Memo = Text(xbRecord, 5);
	}
}
