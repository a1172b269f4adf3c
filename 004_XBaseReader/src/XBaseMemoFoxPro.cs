/*
 * Reads FoxPro memo entries. The block size comes from the file header, and each entry has a
 * big-endian type word and byte length before its text. Any read failure is rethrown as a format
 * error carrying the entry's offset.
 */
using System.Diagnostics;
using System.Text;


namespace XBaseReader;

[DebuggerDisplay("MemoFoxPro ({Value})")]
public sealed class XBaseMemoFoxPro : XBaseMemo
{
    private const int
        ReservedBytes = 2,
        NextBlockBytes = 4;

    // FoxPro uses a non-standard block size.
    private readonly int _blockSize;

    public XBaseMemoFoxPro(string path) :
        this(path, Encoding.UTF8)
    {
    }

    public XBaseMemoFoxPro(string path, Encoding encoding) :
        base(path, encoding)
    {
        // Read once here so that BlockSize returns the header value for the life of the reader.
        _blockSize = ReadBlockSize();
    }

    public XBaseMemoFoxPro(Stream stream, Encoding encoding) :
        base(stream, encoding)
    {
        _blockSize = ReadBlockSize();
    }

    public override int BlockSize
    {
        [DebuggerStepThrough]
        get => _blockSize;
    }

    private int ReadBlockSize()
    {
        // The header's block size is the big-endian 16-bit value after the first 6 bytes.
        _binaryReader.BaseStream.Seek(0, SeekOrigin.Begin);
        _binaryReader.Skip(NextBlockBytes + ReservedBytes);
        return _binaryReader.ReadUInt16BE();
    }

    public override string BuildMemo(int startBlock)
    {
        var offset = Offset(startBlock);

        try
        {
            _binaryReader.BaseStream.Seek(offset, SeekOrigin.Begin);

            var memoType = _binaryReader.ReadInt32BE();

            var memoLength = _binaryReader.ReadInt32BE();
            // Only entries with type 1 and a positive length are read; any other entry gives an
            // empty string rather than an error.
            if (memoType != 1 || memoLength <= 0)
            {
                return string.Empty;
            }

            var remaining = _binaryReader.BaseStream.Length - _binaryReader.BaseStream.Position;
            // Checked against the bytes left after the 8-byte entry header, so a bad length fails
            // before reading.
            if (memoLength > remaining)
            {
                throw new XBaseFileFormatException(string.Format("Memo length {0} exceeds the remaining file size {1}", memoLength.ToString("N0"), remaining.ToString("N0")));
            }

            return _binaryReader.ReadStringTrimEnd(memoLength);
        }
        catch (Exception ex)
        {
            // This also wraps the length exception above, so callers always see the offset of the
            // failing entry.
            throw new XBaseFileFormatException(string.Format("Error reading FoxPro memo file (fpt) entry at {0}", offset.ToString("N0")), ex);
        }
    }
}
