using System;

namespace GedSite;

/// <summary>
/// Contexts in which a name icon may appear.
/// </summary>
[Flags]
internal enum NameIconContext
{
    None = 0,
    SubjectName = 1,
    ParentName = 2,
    ChildName = 4,
    IndexName = 8,
}
