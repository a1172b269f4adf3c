/*
 * Two ebook file modes: EPUB3 (value 0) and MOBI (value 1).
 */
namespace GedcomPublisher;

public enum EPubFileMode
{
    EPUB3,

    MOBI
}
