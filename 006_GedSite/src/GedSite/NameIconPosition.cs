namespace GedSite;

/// <summary>
/// Position of a name icon relative to the name.
/// </summary>
internal enum NameIconPosition
{
    AfterName,
    BeforeName,
}
