/*
 * Reads table rows one at a time into a fixed list of typed fields, one per table column in file
 * order. The constructor picks a field kind for each column from its type, length and decimal
 * count, and sets up a byte reader sized to one record. Each Read call checks that the stream sits
 * where the previous record ended and loads the record's bytes. It then interprets the leading
 * deletion flag and lets each field consume its share of the bytes in turn.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace XBaseReader;

public class XBaseRecord : IXBaseRecord
{
    private readonly XBaseTable xbTable;
    private readonly long fileLength;
    private readonly int recordLength;
    private readonly IByteReader byteReader;

    /// <summary>
    /// Stream offset where the next record must start; it moves forward by recordLength after each
    /// record that is read without error.
    /// </summary>
    private int expectedPosition = 0;

    public XBaseRecord(XBaseTable xbTable)
    {
        this.xbTable = xbTable;
        this.fileLength = xbTable.BinaryReader.BaseStream.Length;
        this.recordLength = xbTable.Header.RecordLength;
        this.expectedPosition = xbTable.FirstRecordOffset;
        this.Fields = [];

        foreach (var xbColumn in xbTable.Columns)
        {
            // Fields are added in column order because each one reads the next bytes of the
            // record, so the list order must match the byte layout.
            IXBaseField xbField = CreateXBaseField(xbColumn, xbTable.Memo);
            Fields.Add(xbField);
        }

        // Sized to recordLength so that one ReadRecord call loads a whole row, flag byte included.
        this.byteReader = ByteReaderFactory.GetByteReader(this.recordLength, xbTable.CurrentEncoding);
    }

    public int RecordNumber { get; protected set; }

    public bool IsDeleted { get; protected set; }

    public bool SkipDeleted { get; set; }

    public List<IXBaseField> Fields { get; protected set; }

    public object? UserObject => null;

    public bool Read(BinaryReader binaryReader)
    {
        // A deleted record skipped with SkipDeleted is not returned: the next record is read instead.
        while (ReadRecord(binaryReader))
        {
            if (!(IsDeleted && SkipDeleted))
            {
                return true;
            }
        }
        return false;
    }

    private bool ReadRecord(BinaryReader binaryReader)
    {
        // Reaching the end of the stream returns false without raising an error.
        if (binaryReader.BaseStream.Position == fileLength)
        {
            return false;
        }

        try
        {
            if (binaryReader.BaseStream.Position != expectedPosition)
            {
                throw new XBaseFileFormatException("Invalid stream position");
            }

            // Incremented before the bytes are read, so the error message below reports the number
            // of the record that failed, starting at 1.
            RecordNumber = RecordNumber + 1;

            byteReader.ReadRecord(binaryReader);

            // The first byte of each record is its deletion flag.
            var deletionFlag = byteReader.ReadByte();

            if (deletionFlag == XBaseConstants.kEndOfFileFlag)
            {
                // end of file
                return false;
            }

            switch (deletionFlag)
            {
                case XBaseConstants.kActiveRecordFlag: // space % When a record is active (not deleted)
                case XBaseConstants.kDeletedRecordFlag: // * % When a record is deleted
                    IsDeleted = deletionFlag != XBaseConstants.kActiveRecordFlag;

                    if (IsDeleted && SkipDeleted)
                    {
                        // The flag byte is already consumed, so only recordLength - 1 bytes
                        // remain. For a 50-byte record, 49 are skipped. Fields are not read, and
                        // Read goes on to the next record.
                        byteReader.Skip(recordLength - 1);
                    }
                    else
                    {
                        foreach (var field in Fields)
                        {
                            field.Read(byteReader);
                        }
                    }

                    break;
                default:
                    throw new XBaseFileFormatException(string.Format("Invalid record active/deleted flag '{0}'", deletionFlag.ToString()));
            }

        }
        catch (Exception ex)
        {
            // Every failure, including the position and flag checks, is wrapped with the record
            // number and the table path.
            throw new XBaseFileFormatException(string.Format("Error reading record {0}{1}",
                    RecordNumber.ToString("N0"),
                    xbTable.Path.Wrap(" from '", "'")),
                ex);
        }

        // Advanced for skipped deleted rows as well, since their bytes were consumed.
        expectedPosition += recordLength;
        return true;
    }

    private IXBaseField CreateXBaseField(XBaseColumn xbColumn, XBaseMemo? memo)
    {
        switch (xbColumn.ColumnType)
        {
            case XBaseColumnType.Number: // "N"
                // A decimal count of 0 gives an integer field; any other count gives a decimal
                // field that keeps that count.
                return (xbColumn.DecimalCount == 0) ?
                    new XBaseFieldNumberNull(xbColumn.Name, xbColumn.Length) :
                    new XBaseFieldDecimalNull(xbColumn.Name, xbColumn.Length, xbColumn.DecimalCount);

            case XBaseColumnType.Int32: // "I"
                return new XBaseFieldInt32(xbColumn.Name, xbColumn.Length);

            case XBaseColumnType.Float: // "F"
                return new XBaseFieldFloatNull(xbColumn.Name, xbColumn.Length, xbColumn.DecimalCount);

            case XBaseColumnType.Currency: // "Y"
                return new XBaseFieldCurrency(xbColumn.Name, xbColumn.Length, xbColumn.DecimalCount);

            case XBaseColumnType.Date: // "D"
                return new XBaseFieldDate(xbColumn.Name, xbColumn.Length);

            case XBaseColumnType.DateTime: // "T"
                return new XBaseFieldDateTime(xbColumn.Name, xbColumn.Length);

            case XBaseColumnType.Boolean: // "L"
                return new XBaseFieldBooleanNull(xbColumn.Name, xbColumn.Length);

            case XBaseColumnType.Memo: // "M"
                // A memo column with no memo file throws here, during construction, before any row
                // is read.
                ArgumentNullException.ThrowIfNull(memo, nameof(memo));
                return new XBaseFieldMemo(xbColumn.Name, xbColumn.Length, memo);

            case XBaseColumnType.Binary: // "B"
                // The same "B" type is read as a binary double in FoxPro tables and as raw binary
                // otherwise.
                return xbTable.Header.IsFoxPro ?
                    new XBaseFieldDouble(xbColumn.Name, xbColumn.Length, xbColumn.DecimalCount) : // "B" binary double
                    new XBaseFieldBinary(xbColumn.Name, xbColumn.Length);

            case XBaseColumnType.General: // "G" - there seems to be nothing we can do with this type
                return new XBaseFieldStringOrNull(xbColumn.Name, xbColumn.Length);

            case XBaseColumnType.Character: // "C"
                // A one-byte character column becomes a single-character field; longer ones become
                // strings.
                return (xbColumn.Length == 1) ?
                    new XBaseFieldCharacter(xbColumn.Name) :
                    new XBaseFieldStringOrNull(xbColumn.Name, xbColumn.Length);

            default:
                throw new XBaseFileFormatException(string.Format("Invalid or unsupported field type {0} for field {1}", xbColumn.ColumnType, xbColumn.Name));
        }
    }
}
