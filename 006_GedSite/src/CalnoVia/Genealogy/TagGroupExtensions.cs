namespace CalnoVia.Genealogy;

public static class TagGroupExtensions
{
	/// <summary>The group's name as the pages use it (e.g. "Birth", "MarriageEvent").</summary>
	public static string GetName(this TagGroup group) => group.ToString();
}
