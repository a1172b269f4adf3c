/*
 * Base of the memo file readers. It opens the memo file (or takes a stream) with a binary reader in
 * the table's encoding, and turns a block number from a memo column into the memo text. The block
 * size comes from the file header (dBASE IV and FoxPro) or is 512 bytes. The base reads dBASE IV
 * entries: a block that starts with FF FF 08 00 and a little-endian length that counts the 8 header
 * bytes, followed by the text.
 */
using System.Diagnostics;
using System.Text;

namespace XBaseReader;

public abstract class XBaseMemo : IDisposable
{
    private const int kHeaderBlockSizeOffset = 20;

    protected readonly BinaryReader _binaryReader;

    private int _headerBlockSize;

    protected XBaseMemo(string path) :
        this(path, XBaseTable.DefaultEncoding)
    {
    }

    protected XBaseMemo(string path, Encoding encoding) :
        this(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), encoding)
    {
    }

    protected XBaseMemo(Stream stream, Encoding encoding)
    {
        _binaryReader = new BinaryReader(stream, encoding);
    }

    protected int DefaultBlockSize
    {
        [DebuggerStepThrough]
        get => 512;
    }

    /// <summary>
    /// Block size from the dBASE IV header (a 16-bit value at byte 20), or the default when the
    /// header leaves it 0, as dBASE III files do.
    /// </summary>
    public virtual int BlockSize
    {
        get
        {
            if (_headerBlockSize == 0)
            {
                _binaryReader.BaseStream.Seek(kHeaderBlockSizeOffset, SeekOrigin.Begin);
                int size = _binaryReader.ReadUInt16();
                _headerBlockSize = size > 0 ? size : DefaultBlockSize;
            }
            return _headerBlockSize;
        }
    }

    /// <summary>
    /// Gives the memo text that starts at a block; block 0 (or less) means no memo.
    /// </summary>
    public string Get(int block) => block <= 0 ? string.Empty : BuildMemo(block);

    protected long Offset(int block) => (long)block * BlockSize;

    public virtual string BuildMemo(int startBlock)
    {
        _binaryReader.BaseStream.Seek(Offset(startBlock), SeekOrigin.Begin);

        var signature = _binaryReader.ReadUInt32();
        if (signature != 0x0008FFFF)
        {
            throw new XBaseFileFormatException(string.Format("Invalid dBASE IV memo entry at block {0}", startBlock.ToString("N0")));
        }

        var memoLength = _binaryReader.ReadInt32() - 8;
        return memoLength <= 0 ? string.Empty : _binaryReader.ReadStringTrimEnd(memoLength);
    }

    public void Dispose() => _binaryReader.Dispose();
}
