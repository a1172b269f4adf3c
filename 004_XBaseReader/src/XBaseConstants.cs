/*
 * Holds the marker bytes for active records, deleted records and end of file, plus the null
 * character.
 */
namespace XBaseReader;

/// <summary>
/// Constants used for reading dBase/xBase records from a file
/// </summary>
public static class XBaseConstants
{
    public const byte kActiveRecordFlag = (byte)' ';
    public const byte kDeletedRecordFlag = (byte)'*';
    public const byte kEndOfFileFlag = 0x1A;
    public const char kNullChar = '\0';
}
