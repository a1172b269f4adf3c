/*
 * Reads dBASE III style memo text by seeking to the start block's offset and reading fixed-size
 * blocks of characters, trimming trailing NULs and spaces from each. Blocks are appended until one
 * comes back shorter than a full block.
 */
using System.Diagnostics;
using System.Text;


namespace XBaseReader;

[DebuggerDisplay("MemoDBase3 ({Value})")]
public sealed class XBaseMemoDBase3 : XBaseMemo
{
    public XBaseMemoDBase3(string path) :
        base(path)
    {
    }

    public XBaseMemoDBase3(string path, Encoding encoding) :
        base(path, encoding)
    {
    }

    public XBaseMemoDBase3(Stream stream, Encoding encoding) :
        base(stream, encoding)
    {
    }

    public override string BuildMemo(int startBlock)
    {
        var offset = Offset(startBlock);

        _binaryReader.BaseStream.Seek(offset, SeekOrigin.Begin);

        var memoRead = false;

        var builder = new StringBuilder();

        do
        {
            var memo = new string(_binaryReader.ReadChars(DefaultBlockSize));
            memo = memo.TrimEnd('\0', ' ');

            builder.Append(memo);

            // A short block ends the text, and so does a short read at the end of the stream. A
            // block whose text fills it completely keeps the loop going into the next block.
            if (memo.Length < DefaultBlockSize)
            {
                memoRead = true;
            }
        } while (!memoRead);

        return builder.ToString();
    }
}
