/*
 * Contract for chapter objects: page id, key, file name and folder, numbering and contents flags,
 * four title forms, and emit and remove operations that take an OutputContext.
 */
using GedSite;
using System.Xml;

namespace GedcomPublisher;

/// <summary>
/// Interface for every object that represents a chapter
/// </summary>
internal interface IChapter
{
    bool AllowOneOnly { get; }

    bool AssignChapterNumber { get; }

    int PageId { get; }

    /// <summary>
    /// ChapterNumber is the only settable member, so a chapter's number is assigned by the caller.
    /// </summary>
    int ChapterNumber { get; set; }

    string FileName { get; }

    string Folder { get; }

    bool IncludeInToC { get; }

    string Key { get; }

    bool RemoveIfFolderEmpty { get; }

    XmlElement ValueElement { get; }

    bool VersionPerMode { get; }

    string GetTitle();
    string GetPlainTitle();
    string GetRawTitle();
    string GetHRef();

    void EmitChapter( OutputContext outputContext );

    void RemoveChapter( OutputContext outputContext );
}
