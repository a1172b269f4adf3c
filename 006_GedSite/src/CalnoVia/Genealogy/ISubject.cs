namespace CalnoVia.Genealogy;

/// <summary>
/// The context a person's entry is written in.
/// </summary>
public interface ISubject
{
	bool IsXHtml { get; }
}
