namespace GedSite.Help;

/// <summary>
/// Marks a context that holds the tag being written (the variable context of the sentences).
/// </summary>
public interface ITag
{
}
