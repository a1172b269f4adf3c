namespace CalnoVia.Utility;

/// <summary>
/// Named text parts, read by name; a missing part reads as the empty string. Written in the
/// CalnoVia.Genealogy assembly beside its implementation <c>CalnoVia.Genealogy.NamedParts</c>.
/// </summary>
public interface INamedParts
{
	string this[string name] { get; }

	int Count { get; }
}
