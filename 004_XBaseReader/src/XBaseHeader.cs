/*
 * The 32-byte table header at the start of a .dbf file: version byte, record count, header length
 * (the offset of the first record), record length and language driver.
 */
using System.Diagnostics;

namespace XBaseReader;

public sealed class XBaseHeader
{
    public XBaseHeader(BinaryReader binaryReader)
    {
        Version = binaryReader.ReadByte();
        binaryReader.Skip(3); // date of last update
        RecordCount = binaryReader.ReadInt32();
        HeaderLength = binaryReader.ReadUInt16();
        RecordLength = binaryReader.ReadUInt16();
        binaryReader.Skip(17); // reserved, transaction and encryption flags, table flags
        LanguageDriver = binaryReader.ReadByte();
        binaryReader.Skip(2);
    }

    public byte Version { [DebuggerStepThrough] get; }

    public int RecordCount { [DebuggerStepThrough] get; }

    public int HeaderLength { [DebuggerStepThrough] get; }

    public int RecordLength { [DebuggerStepThrough] get; }

    public byte LanguageDriver { [DebuggerStepThrough] get; }

    /// <summary>
    /// FoxBASE, FoxPro 2 and Visual FoxPro versions
    /// </summary>
    public bool IsFoxPro => Version is 0x30 or 0x31 or 0x32 or 0xF5 or 0xFB;

    /// <summary>
    /// dBASE IV versions (with or without memo)
    /// </summary>
    public bool IsDBase4 => (Version & 0x07) == 4 || Version == 0x8B || Version == 0xCB;
}
