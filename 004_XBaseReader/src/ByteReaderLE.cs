/*
 * Decodes the fields of one fixed-length record at a time. ReadRecord fills a reusable buffer from
 * a BinaryReader and resets a cursor. Each later Read or Skip call checks its byte span with
 * VerifyCount, advances the shared cursor and decodes the bytes in place. Callers must call
 * ReadRecord before each record and then read fields in byte order. Integers are built by shifting
 * bytes in either order, but doubles come from BitConverter in host order, which is why the
 * factory picks this class only on little-endian hosts.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace XBaseReader
{
    /// <summary>
    /// Little endian only
    /// Reads a single record
    /// </summary>
    public class ByteReaderLE : IByteReader
    {
        /// <summary>
        /// A NUL as the first byte of a field marks the field as having no content.
        /// </summary>
        private const byte NulByte = 0;

        private readonly int recordLength;
        private readonly Encoding encoding;
        /// <summary>
        /// Allocated once in the constructor and overwritten by every ReadRecord, so spans returned
        /// by ReadBytes show the next record's bytes after the following ReadRecord.
        /// </summary>
        private readonly byte[] record;
        /// <summary>
        /// Offset of the next unread byte in the record, shared by all read methods.
        /// </summary>
        private int position;

        public ByteReaderLE(int recordLength, Encoding encoding)
        {
            this.recordLength = recordLength;
            this.encoding = encoding;
            this.record = new byte[recordLength];
        }

        public void ReadRecord(BinaryReader binaryReader)
        {
            // Stream.Read can return fewer bytes than requested, for example at end of stream, so
            // the count is checked.
            var bytesRead = binaryReader.Read(record, 0, this.recordLength);
            if (bytesRead != this.recordLength && bytesRead != 1) /* first char is a semicolon, it might not be a real record */
                throw new XBaseFileFormatException();

            // Reset so the first field of the new record is read from offset 0.
            this.position = 0;
        }

        private void VerifyCount(int count)
        {
            // Throws before the cursor moves, so a failed read leaves the position unchanged.
            if ((this.position + count) > (this.recordLength + 1))
                throw new ArgumentException("Attempt to read past end of record");
        }

        public byte ReadByte()
        {
            this.VerifyCount(1);
            this.position++;

            // Returns the byte at the old position, since the cursor was already advanced.
            return this.record[this.position-1];
        }

        public Span<byte> ReadBytes(int count)
        {
            this.VerifyCount(count);

            // The span points into the record buffer and copies nothing.
            var bytes = new Span<byte>(this.record, this.position, count);
            this.position += count;
            return bytes;
        }

        public char ReadChar()
        {
            return this.ReadChars(1)[0];
        }

        public char[] ReadChars(int count)
        {
            this.VerifyCount(count);
            var startPosition = this.position;
            this.position += count;

            // The cursor advances by byte count, whatever number of characters the encoding
            // produces.
            return encoding.GetChars(this.record, startPosition, count);
        }

        public double ReadDoubleBE()
        {
            throw new NotImplementedException(nameof(ReadDoubleBE));
        }

        public double ReadDoubleLE()
        {
            this.VerifyCount(8);
            // BitConverter reads in host byte order, which matches the little-endian data because
            // the factory creates this class only on little-endian hosts.
            var result = BitConverter.ToDouble(this.record, this.position);
            this.position += 8;
            return result;
        }

        public string ReadString(int count)
        {
            this.VerifyCount(count);
            var startPosition = this.position;
            this.position += count;

            // A NUL-led field returns empty without decoding, but the cursor has already moved
            // past the whole field.
            if (this.record[startPosition] == NulByte)
                return string.Empty;

            return new string(encoding.GetChars(this.record, startPosition, count));
        }

        public string ReadStringTrimEnd(int count)
        {
            this.VerifyCount(count);
            var startPosition = this.position;
            this.position += count;

            if (this.record[startPosition] == NulByte)
                return string.Empty;

            // Drops trailing spaces and NULs, for example "AB  " with count 4 shrinks to count 2
            // and gives "AB".
            while ((count > 0) && ((this.record[startPosition + count - 1] == ' ') || (this.record[startPosition + count - 1] == NulByte)))
                count--;

            // A field made entirely of padding comes back empty.
            if (count == 0)
                return string.Empty;

            return new string(encoding.GetChars(this.record, startPosition, count));
        }

        public string ReadStringOrNull(int count)
        {
            this.VerifyCount(count);
            var startPosition = this.position;
            this.position += count;

            // NUL-led fields give null instead of an empty string.
            if (this.record[startPosition] == NulByte)
                return null;

            return new string(encoding.GetChars(this.record,  startPosition, count));
        }

        public string ReadStringOrNullTrimEnd(int count)
        {
            this.VerifyCount(count);
            var startPosition = this.position;
            this.position += count;

            if (this.record[startPosition] == NulByte)
                return null;

            while ((count > 0) && ((this.record[startPosition + count - 1] == ' ') || (this.record[startPosition + count - 1] == NulByte)))
                count--;

            // A field of only spaces gives an empty string here, not null; only a leading NUL
            // gives null.
            if (count == 0)
                return string.Empty;

            return new string(encoding.GetChars(this.record, startPosition, count));
        }

        public short ReadInt16LE()
        {
            var b = this.ReadBytes(2);
            // Low byte first, for example bytes 0x34, 0x12 give 0x1234; the cast to short makes
            // 0xFFFF come out as -1.
            return (short)((b[1] << 8) | b[0]);
        }

        public int ReadInt32LE()
        {
            var b = this.ReadBytes(4);
            // b[3] << 24 sets the sign bit when b[3] is 0x80 or more, which gives a negative int
            // as expected for a signed value.
            return b[3] << 24 | b[2] << 16 | b[1] << 8 | b[0];
        }

        public ushort ReadUInt16LE()
        {
            var b = this.ReadBytes(2);
            return (ushort)((b[1] << 8) | b[0]);
        }

        public uint ReadUInt32LE()
        {
            var b = this.ReadBytes(4);
            // The uint casts keep the top-byte shift unsigned, so 0xFF in b[3] gives a large
            // positive value.
            return (uint)b[3] << 24 | (uint)b[2] << 16 | (uint)b[1] << 8 | b[0];
        }

        public short ReadInt16BE()
        {
            var b = this.ReadBytes(2);
            // High byte first, for example bytes 0x12, 0x34 give 0x1234.
            return (short)((b[0] << 8) | b[1]);
        }

        public int ReadInt32BE()
        {
            var b = this.ReadBytes(4);
            return b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3];
        }

        public ushort ReadUInt16BE()
        {
            var b = this.ReadBytes(2);
            return (ushort)((b[0] << 8) | b[1]);
        }

        public uint ReadUInt32BE()
        {
            var b = this.ReadBytes(4);
            return (uint)b[0] << 24 | (uint)b[1] << 16 | (uint)b[2] << 8 | b[3];
        }

        public void Skip(int count)
        {
            this.VerifyCount(count);
            // Moves the cursor past fields that are not decoded, keeping later fields aligned.
            this.position += count;
        }
    }
}
