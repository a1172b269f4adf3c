namespace CalnoVia.Genealogy;

public static class BooleanExtensions
{
	/// <summary>Gets whether a flag (e.g. an exhibit's primary flag) is set.</summary>
	public static bool IsTrue(this bool value) => value;
}
