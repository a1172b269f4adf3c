/*
 * Reads table rows into new instances of T, matched to columns through XBaseColumnAttribute on T's
 * public properties and any extra ClassColumn entries. The constructor builds two field lists. One
 * follows file column order, with unmatched columns folded into skip fields, and Read walks it to
 * consume each record's bytes. The other is indexed by ClassColumn.Index and exposed as Fields.
 * Read loads a record, checks its deletion flag, reads every field, creates T and calls
 * LoadValues. It repeats until a row is neither a skipped deleted row nor marked by T.Skip.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

namespace XBaseReader;

public sealed class XBaseRecordFromClass<T> : IXBaseRecord
    where T : IXBaseRowClass, new()
{
    private readonly XBaseTable xbTable;
    private readonly int recordLength;
    private readonly long fileLength;
    private readonly IByteReader byteReader;

    /// <summary>
    /// Every field in file order, skip placeholders included; reading them all moves the byte
    /// reader across the full record.
    /// </summary>
    private IList<IXBaseField> fields;
    /// <summary>
    /// Largest ClassColumn.Index seen, or -1 when there are none; it sets the size of Fields.
    /// </summary>
    private int highestPublicFieldIndex;
    /// <summary>
    /// Starts at the table's first record offset and must equal the stream position before each
    /// record is read.
    /// </summary>
    private int expectedPosition;

    public XBaseRecordFromClass(XBaseTable xbTable) :
        this(xbTable, null)
    {
    }

    public XBaseRecordFromClass(XBaseTable xbTable, IEnumerable<ClassColumn>? classColumns)
    {
        this.xbTable = xbTable;
        this.recordLength = xbTable.Header.RecordLength;
        this.fileLength = xbTable.BinaryReader.BaseStream.Length;

        InitializeFields(xbTable, classColumns);

        expectedPosition = xbTable.FirstRecordOffset;

        byteReader = ByteReaderFactory.GetByteReader(recordLength, xbTable.CurrentEncoding);
    }

    public int RecordNumber { [DebuggerStepThrough]get; private set; }

    public bool IsDeleted { [DebuggerStepThrough] get; private set; }

    public bool SkipDeleted { [DebuggerStepThrough] get; set; }

    /// <summary>
    /// Indexed by ClassColumn.Index, with null in slots that no column claims.
    /// </summary>
    public List<IXBaseField> Fields { [DebuggerStepThrough] get; private set; }

    public object? UserObject { [DebuggerStepThrough] get; set; }

    public T? Record { [DebuggerStepThrough] get; private set; }

    public bool Read(BinaryReader binaryReader)
    {
        // Stays true for skipped deleted rows, so the loop moves on to the next row. It also stays
        // true for rows that T marks with Skip. Only a kept row, end of stream or the end-of-data
        // flag leaves the loop.
        var skipRecord = true;

        do
        {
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

                // Counts every row, skipped ones included, so the number in an error message
                // matches the row's position in the table.
                RecordNumber += 1;

                byteReader.ReadRecord(binaryReader);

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
                        {
                            IsDeleted = deletionFlag != XBaseConstants.kActiveRecordFlag;

                            if (IsDeleted && SkipDeleted)
                            {
                                // Skips the rest of the row after the flag byte; Record keeps the
                                // previous row's object.
                                byteReader.Skip(recordLength - 1);
                            }
                            else
                            {
                                // Includes the skip placeholders, which consume the bytes of
                                // unmatched columns so that later fields start at the right byte.
                                var c = fields.Count;
                                for (var i = 0; i < c; ++i)
                                {
                                    fields[i].Read(byteReader);
                                }
                                // Each kept row gets a fresh T, filled by LoadValues from this
                                // record.
                                Record = new T();
                                Record.LoadValues(this);
                                skipRecord = Record.Skip;
                            }
                            break;
                        }
                    default:
                        throw new XBaseFileFormatException(string.Format("Invalid record active/deleted flag '{0}'", deletionFlag.ToString()));
                }

            }
            catch (Exception ex)
            {
                // The inner message is copied into the text, so it shows even where only the outer
                // message is logged.
                throw new XBaseFileFormatException(string.Format("Error reading record {0}{1}: {2}",
                   RecordNumber.ToString("N0"),
                   xbTable.Path.Wrap(" from '", "'"),
                   ex.Message),
                   ex);
            }

            // Advanced after every row, so the next row's position check holds whether this row
            // was kept or skipped.
            expectedPosition += recordLength;

        } while (skipRecord);

        return true;
    }

    [MemberNotNull(nameof(fields))]
    [MemberNotNull(nameof(Fields))]
    private void InitializeFields(XBaseTable xbTable, IEnumerable<ClassColumn>? extraColumns)
    {
        // GetClassColumns must run first, since it sets highestPublicFieldIndex, which GetFields
        // uses to size its array.
        var classColumns = GetClassColumns(extraColumns);

        GetFields(xbTable, classColumns);
    }

    [MemberNotNull(nameof(Fields))]
    [MemberNotNull(nameof(fields))]
    private void GetFields(XBaseTable xbTable, Dictionary<string, ClassColumn> classColumns)
    {
        // Indices 0, 2 and 5 give an array of 6 with slots 1, 3 and 4 left null; with no class
        // columns the array is empty.
        var fieldArray = new IXBaseField[highestPublicFieldIndex + 1];

        fields = new List<IXBaseField>();

        IXBaseField? previousXbField = null;
        var memo = xbTable.Memo;

        foreach (var xbColumn in xbTable.Columns)
        {
            IXBaseField xbField;

            // The lookup ignores case, because the dictionary is built with OrdinalIgnoreCase.
            if (classColumns.TryGetValue(xbColumn.Name, out var classColumn))
            {
                xbField = CreateXBaseField(xbColumn, classColumn, memo);
                fieldArray[classColumn.Index] = xbField; // leave sequential fields skipped.
                fields.Add(xbField);
            }
            else
            {
                // Consecutive unmatched columns share one skip field. For example, A of 10 bytes
                // and B of 5 become one 15-byte skip named "A, B". A matched column in between
                // starts a new skip.
                if (previousXbField is not XBaseFieldSkip xbFieldSkip)
                {
                    xbField = new XBaseFieldSkip(xbColumn.Name, xbColumn.Length);
                    fields.Add(xbField);
                }
                else // combine multiple sequential skips
                {
                    xbFieldSkip.Length += xbColumn.Length;
                    xbFieldSkip.Name += ", " + xbColumn.Name;
                    xbField = xbFieldSkip;
                }
            }

            previousXbField = xbField;
        }

        // Fields holds only matched columns, placed by index, while fields drives the reading.
        Fields = new List<IXBaseField>(fieldArray);
    }

    private IXBaseField CreateXBaseField(XBaseColumn xbColumn, ClassColumn classColumn, XBaseMemo? memo)
    {
        switch (xbColumn.ColumnType)
        {
            case XBaseColumnType.Number: // "N"
                // ConvertNulls selects the non-null number and decimal fields; otherwise the
                // nullable ones are used.
                return classColumn.ConvertNulls ?
                    ( xbColumn.DecimalCount == 0 ?
                        new XBaseFieldNumber(classColumn.Property, xbColumn.Length) :
                        new XBaseFieldDecimal(classColumn.Property, xbColumn.Length, xbColumn.DecimalCount)
                    ) :
                    (xbColumn.DecimalCount == 0 ?
                        new XBaseFieldNumberNull(classColumn.Property, xbColumn.Length) :
                        new XBaseFieldDecimalNull(classColumn.Property, xbColumn.Length, xbColumn.DecimalCount)
                    );

            case XBaseColumnType.Int32: // "I"
                return new XBaseFieldInt32(classColumn.Property, xbColumn.Length);

            case XBaseColumnType.Float: // "F"
                return new XBaseFieldFloatNull(classColumn.Property, xbColumn.Length, xbColumn.DecimalCount);

            case XBaseColumnType.Currency: // "Y"
                return new XBaseFieldCurrency(classColumn.Property, xbColumn.Length, xbColumn.DecimalCount);

            case XBaseColumnType.Date: // "D"
                return new XBaseFieldDate(classColumn.Property, xbColumn.Length);

            case XBaseColumnType.DateTime: // "T"
                return new XBaseFieldDateTime(classColumn.Property, xbColumn.Length);

            case XBaseColumnType.Boolean: // "L"
                // ConvertNulls selects the plain boolean field instead of the nullable one.
                return classColumn.ConvertNulls ?
                    new XBaseFieldBoolean(classColumn.Property, xbColumn.Length) :
                    new XBaseFieldBooleanNull(classColumn.Property, xbColumn.Length);

            case XBaseColumnType.Memo: // "M"
                ArgumentNullException.ThrowIfNull(memo, nameof(memo));
                return new XBaseFieldMemo(classColumn.Property, xbColumn.Length, memo);

            case XBaseColumnType.Binary: // "B"
                // As with the other record type, "B" is a binary double only in FoxPro tables.
                return xbTable.Header.IsFoxPro ? 
                    new XBaseFieldDouble(xbColumn.Name, xbColumn.Length, xbColumn.DecimalCount) : // "B" binary double
                    new XBaseFieldBinary(xbColumn.Name, xbColumn.Length);

            case XBaseColumnType.General: // "G" - there seems to be nothing we can do with this type
                return new XBaseFieldStringOrNull(classColumn.Property, xbColumn.Length);

            case XBaseColumnType.Character: // "C"
                // A one-byte column is a single character; longer ones use ConvertNulls to pick
                // between a plain string and a nullable string.
                return xbColumn.Length == 1 ? 
                    new XBaseFieldCharacter(classColumn.Property) :
                    (classColumn.ConvertNulls ? 
                        new XBaseFieldString(classColumn.Property, xbColumn.Length) :
                        new XBaseFieldStringOrNull(classColumn.Property, xbColumn.Length)
                    );

            default:
                throw new XBaseFileFormatException(string.Format("Invalid or unsupported field type {0} for field {1}", xbColumn.ColumnType, xbColumn.Name));
        }
    }

    private Dictionary<string, ClassColumn> GetClassColumns(IEnumerable<ClassColumn>? extraColumns)
    {
        // Add throws on a repeated field name, ignoring case. This covers clashes between
        // attributed properties and the extra columns.
        var classColumns = new Dictionary<string, ClassColumn>(StringComparer.OrdinalIgnoreCase);

        highestPublicFieldIndex = -1;

        // Only public properties that carry XBaseColumnAttribute become columns.
        foreach (var pi in typeof(T).GetProperties())
        {
            var attr = pi.GetCustomAttribute<XBaseColumnAttribute>();
            if (attr != null)
            {
                var column = new ClassColumn(pi, attr);
                classColumns.Add(column.Field, column);
                highestPublicFieldIndex = Math.Max(column.Index, highestPublicFieldIndex);
            }
        }

        if (extraColumns != null)
        {
            // Extra columns join the attributed ones and can raise the highest index.
            foreach (var column in extraColumns)
            {
                classColumns.Add(column.Field, column);
                highestPublicFieldIndex = Math.Max(column.Index, highestPublicFieldIndex);
            }
        }

        return classColumns;
    }
}
