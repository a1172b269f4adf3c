/*
 * Declares a reader over table bytes that reads values in a stated little- or big-endian order,
 * and reads strings that can be trimmed or returned as null.
 */
using System;
using System.IO;

namespace XBaseReader;

/// <summary>
/// High-performance interface for reading dBase/xBase data from a file.
/// </summary>
public interface IByteReader
{
    void ReadRecord(BinaryReader binaryReader);
    
    // Literal naming to denote using current endianness
    byte ReadByte();
    
    /// <summary>
    /// Span&lt;byte&gt; is a ref struct, so callers cannot keep the result in a class field or
    /// across an await; they must copy it to keep it.
    /// </summary>
    Span<byte> ReadBytes(int count);
    
    char ReadChar();
    char[] ReadChars(int count);

    double ReadDoubleBE();
    double ReadDoubleLE();
    
    /// <summary>
    /// The LE and BE suffixes give the byte order of the stored value; for example, the bytes 01 00
    /// read as 1 with ReadInt16LE and as 256 with ReadInt16BE.
    /// </summary>
    short ReadInt16LE();
    ushort ReadUInt16LE();

    short ReadInt16BE();
    ushort ReadUInt16BE();

    int ReadInt32LE();
    uint ReadUInt32LE();

    int ReadInt32BE();
    uint ReadUInt32BE();

    // Read string for the count of bytes supplied
    string ReadString(int count);
    // Read string for the count of bytes supplied and trim the resulting string of trailing whitespace
    string ReadStringTrimEnd(int count);
    // Read string for the count of bytes supplied or return null if a read error occurred
    string ReadStringOrNull(int count);
    // Read string for the count of bytes supplied and trim the resulting string of trailing whitespace, or return null if a read error occurred
    string ReadStringOrNullTrimEnd(int count);

    void Skip(int count);
}
