/*
 * Defines the two exception types the reader throws. XBaseFileFormatException covers structural
 * problems, such as a short record or a field width that differs from what its type needs.
 * XBaseDataFormatException covers field contents that cannot be parsed.
 */
using System;

namespace XBaseReader
{
    public class XBaseDataFormatException : Exception
    {
        /// <summary>
        /// Placeholder 0 is the field name and 1 the value, matching the constructor argument
        /// order, so ("QTY", "x") gives "Invalid or unexpected value x in field QTY".
        /// </summary>
        private const string kFieldValueFormat = "Invalid or unexpected value {1} in field {0}";

        public XBaseDataFormatException()
        {
        }

        public XBaseDataFormatException(string message)
            : base(message)
        {
        }

        public XBaseDataFormatException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public XBaseDataFormatException(string fieldName, string fieldValue)
            : base(string.Format(kFieldValueFormat, fieldName, fieldValue))
        {
        }

        public XBaseDataFormatException(string fieldName, string fieldValue, Exception innerException)
            : base(string.Format(kFieldValueFormat, fieldName, fieldValue), innerException)
        {
        }
    }

    public class XBaseFileFormatException : Exception
    {
        public XBaseFileFormatException()
        {
        }

        public XBaseFileFormatException(string message)
            : base(message)
        {
        }

        public XBaseFileFormatException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
