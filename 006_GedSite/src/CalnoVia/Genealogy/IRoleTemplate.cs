namespace CalnoVia.Genealogy;

/// <summary>
/// A sentence template of a role. The program parses <see cref="Template"/> into emitters
/// (GetItems, an extension in the program's formatter).
/// </summary>
public interface IRoleTemplate
{
	string Template { get; }
}
