/*
 * Opens a .dbf table: reads its header and column descriptors, picks the text encoding from the
 * language driver byte, and opens the memo file beside it with the reader that fits the version
 * (.fpt for FoxPro, .dbt for dBASE III or IV). The binary reader is left at the first record, so
 * that an XBaseRecord or XBaseRecordFromClass can read the records one after another.
 */
using System.Diagnostics;
using System.Text;

namespace XBaseReader;

public sealed class XBaseTable : IDisposable
{
    private const byte kColumnTerminator = 0x0D;
    private const int kColumnLength = 32;

    public XBaseTable(string path) :
        this(path, null)
    {
    }

    public XBaseTable(string path, Encoding? encoding)
    {
        Path = path;
        BinaryReader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.ASCII);
        Header = new XBaseHeader(BinaryReader);
        CurrentEncoding = encoding ?? GetEncoding(Header.LanguageDriver);

        Columns = [];
        while (BinaryReader.BaseStream.Position + kColumnLength < Header.HeaderLength && BinaryReader.PeekChar() != kColumnTerminator)
        {
            Columns.Add(new XBaseColumn(BinaryReader, Columns.Count));
        }

        Memo = OpenMemo();
        BinaryReader.BaseStream.Seek(FirstRecordOffset, SeekOrigin.Begin);
    }

    #region Properties

    public static Encoding DefaultEncoding => Encoding.GetEncoding(1252);

    public string Path { [DebuggerStepThrough] get; }

    public XBaseHeader Header { [DebuggerStepThrough] get; }

    public BinaryReader BinaryReader { [DebuggerStepThrough] get; }

    public Encoding CurrentEncoding { [DebuggerStepThrough] get; }

    public List<XBaseColumn> Columns { [DebuggerStepThrough] get; }

    public XBaseMemo? Memo { [DebuggerStepThrough] get; }

    public int FirstRecordOffset => Header.HeaderLength;

    #endregion

    /// <summary>
    /// Reads the next record into xbRecord; false at the end of the table.
    /// </summary>
    public bool Read(IXBaseRecord xbRecord) => xbRecord.Read(BinaryReader);

    public void Dispose()
    {
        Memo?.Dispose();
        BinaryReader.Dispose();
    }

    #region Private methods

    private XBaseMemo? OpenMemo()
    {
        var fpt = FindBeside(".fpt");
        if (fpt != null)
        {
            return new XBaseMemoFoxPro(fpt, CurrentEncoding);
        }

        var dbt = FindBeside(".dbt");
        if (dbt == null)
        {
            return null;
        }
        return Header.IsDBase4 ? new XBaseMemoDBase4(dbt, CurrentEncoding) : new XBaseMemoDBase3(dbt, CurrentEncoding);
    }

    private string? FindBeside(string extension)
    {
        foreach (var ext in new[] { extension, extension.ToUpperInvariant() })
        {
            var memoPath = System.IO.Path.ChangeExtension(Path, ext);
            if (File.Exists(memoPath))
            {
                return memoPath;
            }
        }
        return null;
    }

    private static Encoding GetEncoding(byte languageDriver) => languageDriver switch
    {
        0x01 => Encoding.GetEncoding(437),
        0x02 => Encoding.GetEncoding(850),
        0x64 => Encoding.GetEncoding(852),
        0x65 => Encoding.GetEncoding(866),
        0xC8 => Encoding.GetEncoding(1250),
        0xC9 => Encoding.GetEncoding(1251),
        0xCB => Encoding.GetEncoding(1253),
        0xCA => Encoding.GetEncoding(1254),
        _ => DefaultEncoding,
    };

    #endregion
}
