namespace GedcomPublisher;

internal enum MemberSelectionPriority
{
    /// <summary>
    /// The person a single-person item names, placed before any group of people
    /// </summary>
    Person,

    /// <summary>
    /// The person will appear no matter how many other people are included in the chapter
    /// </summary>
    HighPriority,

    /// <summary>
    /// The appearance of the person will be based on whether there is still room for the them to be included in the chapter
    /// </summary>
    LowPriority
}
