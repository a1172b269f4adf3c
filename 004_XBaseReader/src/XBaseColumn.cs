/*
 * Parses one 32-byte column descriptor from the dbf header. The constructor stores the index the
 * caller supplies and then reads the name, type, length and decimal count right away. Afterwards
 * the stream sits at the start of the next descriptor: 11 + 1 + 4 + 1 + 1 + 14 bytes are consumed.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace XBaseReader
{
    public sealed class XBaseColumn
    {
        public XBaseColumn(BinaryReader binaryReader, int index)
        {
            this.Index = index;
            this.Read(binaryReader);
        }

        #region Properties

        public int Index { [DebuggerStepThrough] get; }

        public string Name { [DebuggerStepThrough] get; private set; }

        /// <summary>
        /// Cast straight from the type byte, so a byte with no matching enum member still casts
        /// without error.
        /// </summary>
        public XBaseColumnType ColumnType { [DebuggerStepThrough] get; private set; }

        /// <summary>
        /// Length and DecimalCount each come from one unsigned byte, so both range from 0 to 255.
        /// </summary>
        public int Length { [DebuggerStepThrough] get; private set; }

        public int DecimalCount { [DebuggerStepThrough] get; private set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Read 32 bytes for this record
        /// </summary>
        /// <param name="binaryReader"></param>
        [MemberNotNull(nameof(Name))]
        private void Read(BinaryReader binaryReader)
        {
            // Field Name
            Name = binaryReader.ReadCString(11);

            // Field type
            ColumnType = (XBaseColumnType)binaryReader.ReadByte();

            // Skip next 4 bytes
            binaryReader.Skip(4);

            // Field length
            Length = binaryReader.ReadByte();

            // Decimal count
            DecimalCount = binaryReader.ReadByte();

            // Reserved, skip next 14 bytes
            binaryReader.Skip(14);
        }

        #endregion
    }
}
