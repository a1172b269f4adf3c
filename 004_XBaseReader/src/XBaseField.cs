/*
 * Defines one reader class per dbf column type, all built on XBaseField<T>. The base class stores
 * the column name and width, can check the width against a fixed size for the type when it is
 * built, and exposes the decoded Value. All fields of a record read from the same IByteReader
 * cursor, so each Read must consume exactly its width to keep the next field aligned. The classes
 * differ in what they do with blank, NUL-led or unparseable content: some give null, some give
 * zero or an empty string, and some throw XBaseDataFormatException. ToString renders the current
 * value, using DecimalCount for numeric formats where the class has it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;

namespace XBaseReader
{
    /// <summary>
    /// Value holds only the most recent decode and is overwritten by every Read call on the same
    /// instance.
    /// </summary>
    public abstract class XBaseField<T> : IXBaseField, IXFieldInfo
    {
        #region Construction

        protected XBaseField(string name, int length, int expectedLength)
        {
            this.Name = name;
            this.Length = length;

            // Passing -1 skips the width check; otherwise the width must match, so a boolean
            // column declared 2 bytes wide throws "Field X is 2 bytes, expected 1 bytes".
            if (expectedLength != -1)
                this.VerifyLength(expectedLength);
        }

        #endregion

        #region Properties

        public int Length { [DebuggerStepThrough] get; }

        public string Name { [DebuggerStepThrough] get; protected set; }

        /// <summary>
        /// Virtual so a subclass can replace the getter; before the first Read it holds default(T)
        /// unless a constructor sets it.
        /// </summary>
        public virtual T? Value { [DebuggerStepThrough] get; protected set; }
        #endregion

        #region Public methods

        public override string ToString()
        {
            // A null Value renders as an empty string.
            return this.Value?.ToString() ?? string.Empty;
        }

        #endregion

        #region Protected methods

        protected void VerifyLength(int expectedLength)
        {
            if (this.Length != expectedLength)
                throw new XBaseFileFormatException($"Field {this.Name} is {this.Length} bytes, expected {expectedLength} bytes");
        }

        /// <summary>
        /// Example output: "Name=PRICE Length=10".
        /// </summary>
        public string GetFieldInfo() => $"Name={this.Name} Length={this.Length.ToString()}";

        /// <summary>
        /// Implementations must advance the reader by exactly Length bytes so that the field after
        /// this one starts at its own offset.
        /// </summary>
        public abstract void Read(IByteReader byteReader);

        #endregion
    }


    [DebuggerDisplay("Binary - Not implemented")]
    public class XBaseFieldBinary : XBaseField<object>
    {
        public XBaseFieldBinary(string name, int length)
            : base(name, length, -1)
        {
        }

        public override object Value => throw new NotImplementedException();

        public override void Read(IByteReader byteReader)
        {
            byteReader.Skip(this.Length);
        }
    }

    /// <summary>
    /// Reads a boolean Field
    /// </summary>
    [DebuggerDisplay("Boolean ({Value})")]
    public sealed class XBaseFieldBoolean : XBaseField<bool>
    {
        /// <summary>
        /// Checked by the base constructor, so a wider column is rejected when the field is
        /// created.
        /// </summary>
        private const int kExpectedLength = 1;

        public XBaseFieldBoolean(string name, int length)
            : base(name, length, kExpectedLength)
        { }

        public override void Read(IByteReader byteReader)
        {
            var c = byteReader.ReadChar();
            switch (c)
            {
                // Y, y, T and t are true; every other character, including N, '?' and a space, is
                // false, so this field never throws on content.
                case 'Y':
                case 'y':
                case 'T':
                case 't':
                    Value = true;
                    break;
                default:
                    Value = false;
                    break;
            }
        }

        public override string ToString() => (this.Value ? "T" : "F");
    }

    /// <summary>
    /// Reads a boolean or NULL Field
    /// </summary>
    [DebuggerDisplay("BooleanOrNull ({Value})")]
    public sealed class XBaseFieldBooleanNull : XBaseField<bool?>
    {
        private const int kExpectedLength = 1;

        public XBaseFieldBooleanNull(string name, int length)
            : base(name, length, kExpectedLength)
        { }

        public override void Read(IByteReader byteReader)
        {
            var c = byteReader.ReadChar();
            switch (c)
            {
                case 'Y':
                case 'y':
                case 'T':
                case 't':
                    Value = true;
                    break;

                // N, n, F and f are false; unlike XBaseFieldBoolean, other characters are not
                // quietly read as false.
                case 'N':
                case 'n':
                case 'F':
                case 'f':
                    Value = false;
                    break;

                // '?' and a space mean no value and give null.
                case '?':
                case ' ':
                    Value = null;
                    break;

                default:
                    // Any other character, such as 'X', throws with the field name and that
                    // character.
                    throw new XBaseDataFormatException(this.Name, c.ToString());
            }
        }

        /// <summary>
        /// Renders T, F, or '?' for null.
        /// </summary>
        public override string ToString() => Value.HasValue ? (this.Value.Value ? "T" : "F") : "?";
    }

    /// <summary>
    /// Reads a character
    /// </summary>
    [DebuggerDisplay("Character ({Value})")]
    public class XBaseFieldCharacter : XBaseField<char>
    {
        /// <summary>
        /// The width is fixed at 1 with no check, so the header length plays no part here.
        /// </summary>
        public XBaseFieldCharacter(string name)
            : base(name, 1, -1)
        { }

        public override void Read(IByteReader byteReader)
        {
            Value = byteReader.ReadChar();
        }
    }

    /// <summary>
    /// Reads a currency Field, returns nullable single
    /// </summary>
    [DebuggerDisplay("CurrencyOrNull ({Value})")]
    public sealed class XBaseFieldCurrency : XBaseField<float?>
    {
        public XBaseFieldCurrency(string name, int length, int decimalCount)
            : base(name, length, -1)
        {
            this.DecimalCount = decimalCount;
        }

        public int DecimalCount { [DebuggerStepThrough] get; set; }

        public override void Read(IByteReader byteReader)
        {
            // The span points into the record buffer and is copied to an array before each use.
            var bytes = byteReader.ReadBytes(Length);
            // An all-zero field counts as empty and gives null rather than 0.
            if (bytes.ToArray().All(b => b == 0))
            {
                Value = null;
                return;
            }

            // Reads the first 8 bytes as an Int64 in host order, which is little-endian wherever
            // this reader runs.
            var currencyValue = BitConverter.ToInt64(bytes.ToArray(), 0);
            // The stored integer is the amount times 10000, so 125000 gives 12.5.
            Value = ((float)currencyValue) / 10000;
        }

        /// <summary>
        /// Uses DecimalCount places, so 12.5 with DecimalCount 2 renders "12.50"; null renders as
        /// an empty string.
        /// </summary>
        public override string ToString() => Value?.ToString($"F{this.DecimalCount.ToString()}") ?? string.Empty;
    }

    /// <summary>
    /// Reads a date (in yyyyMMdd format, no other separators) or a blank Field
    /// </summary>
    [DebuggerDisplay("DateOrNull ({Value})")]
    public sealed class XBaseFieldDate : XBaseField<DateTime?>
    {
        private const int kExpectedLength = 8;

        public XBaseFieldDate(string name, int length)
            : base(name, length, kExpectedLength)
        { }

        public override void Read(IByteReader byteReader)
        {
            // Trailing spaces and NULs are trimmed, and a leading NUL gives an empty string, so
            // blank fields reach the null check below.
            string fieldValue = byteReader.ReadStringTrimEnd(Length);

            // Per the specs, a blank or grayed out date field represents 'no date'
            if (string.IsNullOrWhiteSpace(fieldValue))
            {
                Value = null;
                return;
            }

            try
            {
                // Characters 0 to 3 are the year, 4 to 5 the month and 6 to 7 the day, with no
                // separators.
                var year = int.Parse(fieldValue.Substring(0, 4));
                var month = int.Parse(fieldValue.Substring(4, 2));
                var day = int.Parse(fieldValue.Substring(6, 2));
                Value = new DateTime(year, month, day);
            }
            catch (Exception)
            {
                // Any parse or range failure gives null instead of throwing, for example month 13,
                // or fewer than 8 characters left after trimming.
                Value = null;
            }
        }

        /// <summary>
        /// Writes the same yyyyMMdd form that Read parses; null renders as an empty string.
        /// </summary>
        public override string ToString() => this.Value?.ToString("yyyyMMdd") ?? string.Empty;
    }

    /// <summary>
    /// Reads a datetime Field
    /// </summary>
    [DebuggerDisplay("DateTimeOrNull ({Value})")]
    public sealed class XBaseFieldDateTime : XBaseField<DateTime?>
    {
        private const int kExpectedLength = 8;

        public XBaseFieldDateTime(string name, int length)
            : base(name, length, kExpectedLength)
        { }

        public override void Read(IByteReader byteReader) => byteReader.Skip(this.Length);

        public override DateTime? Value => throw new NotImplementedException();
    }

    /// <summary>
    /// Reads a decimal Field
    /// </summary>
    [DebuggerDisplay("Decimal ({Value})")]
    public sealed class XBaseFieldDecimal : XBaseField<decimal>
    {
        /// <summary>
        /// Fixes the decimal separator as '.', so parsing does not depend on the current culture.
        /// </summary>
        static readonly NumberFormatInfo DecimalNumberFormat = new NumberFormatInfo
        {
            NumberDecimalSeparator = "."
        };

        public XBaseFieldDecimal(string name, int length, int decimalCount)
            : base(name, length, -1)
        {
            this.DecimalCount = decimalCount;
        }

        public int DecimalCount { [DebuggerStepThrough] get; }

        public override void Read(IByteReader byteReader)
        {
            // Not trimmed, because NumberStyles.Float accepts leading and trailing white space,
            // for example "  12.50" parses as 12.50.
            string fieldValue = byteReader.ReadString(Length);
            // Only a NUL-led field comes back empty, and it reads as zero.
            if (string.IsNullOrEmpty(fieldValue))
            {
                Value = decimal.Zero;
                return;
            }

            // Float also allows a leading sign and an exponent, for example "1.5E2" gives 150.
            if (decimal.TryParse(fieldValue, NumberStyles.Float, DecimalNumberFormat, out var result))
            {
                Value = result;
                return;
            }

            // Text that does not parse throws with the field name and the raw text.
            throw new XBaseDataFormatException(this.Name, fieldValue);
        }

        /// <summary>
        /// For example 3.1 with DecimalCount 2 renders "3.10".
        /// </summary>
        public override string ToString() => Value.ToString("F" + DecimalCount.ToString());
    }

    /// <summary>
    /// Reads a decimal or NULL Field
    /// </summary>
    [DebuggerDisplay("DecimalOrNull ({Value})")]
    public sealed class XBaseFieldDecimalNull : XBaseField<decimal?>
    {
        static readonly NumberFormatInfo DecimalNumberFormat = new NumberFormatInfo
        {
            NumberDecimalSeparator = "."
        };

        public XBaseFieldDecimalNull(string name, int length, int decimalCount)
            : base(name, length, -1)
        {
            this.DecimalCount = decimalCount;
        }

        public int DecimalCount { [DebuggerStepThrough] get; }

        public override void Read(IByteReader byteReader)
        {
            // A NUL-led field gives null here, where XBaseFieldDecimal gives zero; all other text
            // is parsed the same way.
            string fieldValue = byteReader.ReadString(Length);
            if (string.IsNullOrEmpty(fieldValue))
            {
                Value = null;
                return;
            }

            if (decimal.TryParse(fieldValue, NumberStyles.Float, DecimalNumberFormat, out var result))
            {
                Value = result;
                return;
            }

            throw new XBaseDataFormatException(this.Name, fieldValue);
        }
    }

    /// <summary>
    /// Reads a double Field
    /// </summary>
    [DebuggerDisplay("Double ({Value})")]
    public sealed class XBaseFieldDouble : XBaseField<double>
    {
        private const int kExpectedLength = 8;

        public XBaseFieldDouble(string name, int length, int decimalCount)
            : base(name, length, kExpectedLength)
        {
            this.DecimalCount = decimalCount;
        }

        public int DecimalCount { [DebuggerStepThrough] get; set; }

        public override void Read(IByteReader byteReader)
        {
            // The 8 bytes hold a binary IEEE 754 double in little-endian order, not text.
            this.Value = byteReader.ReadDoubleLE();
        }

        /// <summary>
        /// For example 3.14159 with DecimalCount 2 renders "3.14".
        /// </summary>
        public override string ToString() => this.Value.ToString("F" + this.DecimalCount.ToString());
    }

    /// <summary>
    /// Reads a single or NULL Field
    /// </summary>
    [DebuggerDisplay("FloatOrNull ({Value})")]
    public sealed class XBaseFieldFloatNull : XBaseField<float?>
    {
        static readonly NumberFormatInfo FloatNumberFormat = new NumberFormatInfo
        {
            NumberDecimalSeparator = "."
        };

        public XBaseFieldFloatNull(string name, int length, int decimalCount)
            : base(name, length, -1)
        {
            this.DecimalCount = decimalCount;
        }

        public int DecimalCount { [DebuggerStepThrough] get; set; }

        public override void Read(IByteReader byteReader)
        {
            // Raw characters, not trimmed; NumberStyles.Float accepts surrounding spaces.
            var chars = byteReader.ReadChars(Length);
            // A leading NUL means no value.
            if (chars[0] == '\0')
            {
                Value = null;
                return;
            }

            if (float.TryParse(new string(chars), NumberStyles.Float, FloatNumberFormat, out var result))
            {
                Value = result;
                return;
            }

            // Unlike the decimal and number readers, text that does not parse gives null instead
            // of throwing.
            Value = null;
        }

        public override string ToString() => Value?.ToString($"F{this.DecimalCount.ToString()}") ?? string.Empty;
    }

    /// <summary>
    /// Reads an Integer Field
    /// </summary>
    [DebuggerDisplay("Int32 ({Value})")]
    public sealed class XBaseFieldInt32 : XBaseField<int>
    {
        private const int kExpectedLength = 4;

        public XBaseFieldInt32(string name, int length)
            : base(name, length, kExpectedLength)
        { }

        public override void Read(IByteReader byteReader)
        {
            // A 4-byte signed binary integer, low byte first, not digits.
            Value = byteReader.ReadInt32LE();
        }
    }

    /// <summary>
    /// Reads a memo Field
    /// Value is the memo string
    /// </summary>
    [DebuggerDisplay("Memo ({DebuggerValue()})")]
    public sealed class XBaseFieldMemo : XBaseField<string>
    {
        /// <summary>
        /// A memo column exactly 4 bytes wide holds a binary block number; any other width holds
        /// the number as text.
        /// </summary>
        private const int kBinaryOffsetLength = 4;

        private readonly XBaseMemo _memo;

        public XBaseFieldMemo(string name, int length, XBaseMemo memo)
            : base(name, length, -1)
        {
            _memo = memo;
        }

        public override void Read(IByteReader byteReader)
        {
            // This is a numeric string indicating the location (in blocks) where the Memo field text starts in the .dbt file
            // (Binary numbers can be used, 4-bytes, instead of this string)

            int blockNumber;

            if (Length == kBinaryOffsetLength)
            {
                // The binary block number is looked up through _memo.
                blockNumber = byteReader.ReadInt32LE();
                Value = _memo.Get(blockNumber);
                return;
            }

            // Text form: trailing padding is trimmed, and a blank field means no memo, which gives
            // an empty string.
            var fieldValue = byteReader.ReadStringTrimEnd(Length);
            if (string.IsNullOrEmpty(fieldValue))
            {
                Value = string.Empty;
                return;
            }

            // int.Parse throws FormatException on text that is not numeric; a valid number is
            // looked up through _memo.
            blockNumber = int.Parse(fieldValue);
            Value = _memo.Get(blockNumber);
        }

        // Ensure the debugger is not blocked by reading large memo fields
        private string DebuggerValue()
        {
            if (string.IsNullOrEmpty(this.Value))
                return string.Empty;
            // Shows at most the first 24 characters, so a 500-character memo shows 24.
            return this.Value.Substring(0, Math.Min(24, this.Value.Length));
        }
    }

    /// <summary>
    /// Reads a number Field
    /// </summary>
    [DebuggerDisplay("Number ({Value})")]
    public sealed class XBaseFieldNumber : XBaseField<int>
    {
        /// <summary>
        /// A new NumberFormatInfo carries invariant settings, so parsing ignores the current
        /// culture.
        /// </summary>
        static readonly NumberFormatInfo IntNumberFormat = new NumberFormatInfo();

        public XBaseFieldNumber(string name, int length)
            : base(name, length, -1)
        { }

        public override void Read(IByteReader byteReader)
        {
            // Only trailing padding is trimmed; NumberStyles.Integer accepts leading spaces and a
            // sign, so "  -42" gives -42.
            var fieldValue = byteReader.ReadStringTrimEnd(Length);
            // Blank or NUL-led fields read as 0.
            if (string.IsNullOrEmpty(fieldValue))
            {
                Value = 0;
                return;
            }

            if (int.TryParse(fieldValue, NumberStyles.Integer, IntNumberFormat, out var result))
            {
                Value = result;
                return;
            }
            // Text starting with '*', such as "****", reads as 0 instead of throwing.
            if (fieldValue.Length > 0 && fieldValue[0] == '*')
            {
                Value = 0;
                return;
            }
            throw new XBaseDataFormatException(this.Name, fieldValue);
        }
    }

    /// <summary>
    /// Reads a number or NULL Field
    /// </summary>
    [DebuggerDisplay("NumberOrNull ({Value})")]
    public sealed class XBaseFieldNumberNull : XBaseField<int?>
    {
        static readonly NumberFormatInfo IntNumberFormat = new NumberFormatInfo();

        public XBaseFieldNumberNull(string name, int length)
            : base(name, length, -1)
        { }

        public override void Read(IByteReader byteReader)
        {
            // A NUL-led field gives null; other text is passed as is, and NumberStyles.Integer
            // accepts the spaces around right-aligned digits, so "   7" gives 7.
            var fieldValue = byteReader.ReadStringOrNull(Length);
            if (fieldValue == null)
            {
                Value = null;
                return;
            }

            if (int.TryParse(fieldValue, NumberStyles.Integer, IntNumberFormat, out var result))
            {
                Value = result;
                return;
            }
            throw new XBaseDataFormatException(this.Name, fieldValue);
        }
    }

    /// <summary>
    /// Skip field "_NullFlags"
    /// </summary>
    [DebuggerDisplay("Skip ({Length})")]
    public sealed class XBaseFieldSkip : IXBaseField, IXFieldInfo
    {
        /// <summary>
        /// Holds only a name and a width; it has no Value and renders as an empty string, so it
        /// only moves a cursor past its bytes.
        /// </summary>
        public XBaseFieldSkip(string name, int length)
        {
            this.Length = length;
            this.Name = name;
        }

        public int Length { [DebuggerStepThrough] get; set; }
        public string? Name { [DebuggerStepThrough] get; set; }

        /// <summary>
        /// Stream variant: consumes Length bytes through the chunked Skip extension.
        /// </summary>
        public void Read(BinaryReader binaryReader)
        {
            binaryReader.Skip(this.Length);
        }

        /// <summary>
        /// Record variant: moves the shared record cursor so that later fields stay aligned.
        /// </summary>
        public void Read(IByteReader byteReader)
        {
            byteReader.Skip(this.Length);
        }

        public override string ToString() => string.Empty;
    }

    /// <summary>
    /// Reads a string Field
    /// </summary>
    [DebuggerDisplay("String ({Value})")]
    public class XBaseFieldString : XBaseField<string>
    {
        public XBaseFieldString(string name, int length)
            : base(name, length, -1)
        {
            // Starts as an empty string, so Value is not null before the first Read.
            Value = string.Empty;
        }

        public override void Read(IByteReader byteReader)
        {
            // Trailing spaces and NULs are trimmed, and a leading NUL gives an empty string, so
            // Value is never null.
            Value = byteReader.ReadStringTrimEnd(Length);
        }
    }

    /// <summary>
    /// Reads a string or NULL Field
    /// </summary>
    [DebuggerDisplay("StringOrNull ({Value})")]
    public class XBaseFieldStringOrNull : XBaseField<string?>
    {
        public XBaseFieldStringOrNull(string name, int length)
            : base(name, length, -1)
        { }

        public override void Read(IByteReader byteReader)
        {
            // A leading NUL gives null, while a field made entirely of spaces gives an empty
            // string.
            Value = byteReader.ReadStringOrNullTrimEnd(Length);
        }
    }
}
