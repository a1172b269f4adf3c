/*
 * Memo reader for dBASE IV files that adds only constructors, so reading and block size come from
 * the XBaseMemo base.
 */
using System.Diagnostics;
using System.Text;


namespace XBaseReader;

[DebuggerDisplay("MemoDBase4 ({Value})")]
public sealed class XBaseMemoDBase4 : XBaseMemo
{
    public XBaseMemoDBase4(string path) :
        base(path)
    {
    }

    public XBaseMemoDBase4(string path, Encoding encoding) :
        base(path, encoding)
    {
    }

    public XBaseMemoDBase4(Stream stream, Encoding encoding) :
        base(stream, encoding)
    {
    }
}
