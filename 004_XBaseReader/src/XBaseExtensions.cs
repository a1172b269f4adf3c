/*
 * Adds BinaryReader helpers that read header and fixed-width data straight from the stream: a
 * chunked Skip, string readers, big-endian integer readers and a Wrap helper. The string readers
 * differ in how they handle a leading NUL, trailing spaces and embedded NULs. Each string and
 * integer reader consumes its full width from the stream, whatever value it returns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;

namespace XBaseReader
{
    public static class XBaseExtensions
    {
        private const int kSkipBufferSize = 2048;
        private const char kNullChar = '\0';

        public static void Skip(this BinaryReader binaryReader, int bytesToSkip)
        {
            // Avoid creating large buffer arrays
            while (bytesToSkip > 0)
            {
                // Skips in chunks of at most 2048 bytes, for example 5000 bytes go as 2048, 2048
                // and 904.
                var read = Math.Min(bytesToSkip, kSkipBufferSize);
                // The bytes read are thrown away; the loop subtracts the requested count, so it
                // ends even if fewer bytes come back.
                binaryReader.ReadBytes(read);
                bytesToSkip -= read;
            }
        }

        public static string ReadCString(this BinaryReader binaryReader, int fieldLength)
        {
            // The array holds characters decoded with the reader's encoding; fieldLength must be
            // at least 1 because the first element is indexed.
            var bytes = binaryReader.ReadChars(fieldLength);
            if (bytes[0] == kNullChar)
                return string.Empty;

            for (var i = 0; i < fieldLength; ++i)
            {
                // Cuts at the first NUL, for example "NAME" followed by seven NULs gives "NAME".
                if (bytes[i] == kNullChar)
                    return new string(bytes, 0, i);
            }

            return new string(bytes, 0, fieldLength);
        }

        public static string ReadString(this BinaryReader binaryReader, int fieldLength)
        {
            var bytes = binaryReader.ReadChars(fieldLength);
            if (bytes[0] == kNullChar)
                return string.Empty;

            // No trimming: trailing spaces and embedded NULs stay in the result.
            return new string(bytes, 0, fieldLength);
        }

        public static string ReadStringTrimEnd(this BinaryReader binaryReader, int fieldLength)
        {
            var bytes = binaryReader.ReadChars(fieldLength);
            if (bytes[0] == kNullChar)
                return string.Empty;

            // Drops trailing spaces and NULs; a field made entirely of padding ends with
            // fieldLength 0.
            while ((fieldLength > 0) && (bytes[fieldLength - 1] == ' ' || bytes[fieldLength - 1] == kNullChar))
            {
                fieldLength--;
            }

            if (fieldLength == 0)
                return string.Empty;

            return new string(bytes, 0, fieldLength);
        }

        public static string? ReadStringOrNull(this BinaryReader binaryReader, int fieldLength)
        {
            var bytes = binaryReader.ReadChars(fieldLength);
            if (bytes[0] == kNullChar)
                return null;

            return new string(bytes, 0, fieldLength);
        }

        public static string? ReadStringOrNullTrimEnd(this BinaryReader binaryReader, int fieldLength)
        {
            var bytes = binaryReader.ReadChars(fieldLength);
            if (bytes[0] == kNullChar)
                return null;

            while ((fieldLength > 0) && (bytes[fieldLength - 1] == ' ' || bytes[fieldLength - 1] == kNullChar))
            {
                fieldLength--;
            }

            // Unlike ReadStringTrimEnd, a field of only padding gives null here rather than an
            // empty string.
            if (fieldLength == 0)
                return null;

            return new string(bytes, 0, fieldLength);
        }

        public static short ReadInt16BE(this BinaryReader binaryReader)
        {
            var b = binaryReader.ReadBytes(2);
            // High byte first, for example 0x01, 0x00 gives 256.
            return (short)((b[0] << 8) | b[1]);
        }

        public static int ReadInt32BE(this BinaryReader binaryReader)
        {
            var b = binaryReader.ReadBytes(4);
            // A top byte of 0x80 or more gives a negative result.
            return b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3];
        }

        public static ushort ReadUInt16BE(this BinaryReader binaryReader)
        {
            var b = binaryReader.ReadBytes(2);
            return (ushort)((b[0] << 8) | b[1]);
        }

        public static uint ReadUInt32BE(this BinaryReader binaryReader)
        {
            var b = binaryReader.ReadBytes(4);
            // The uint casts keep the top byte from setting a sign bit.
            return (uint)b[0] << 24 | (uint)b[1] << 16 | (uint)b[2] << 8 | b[3];
        }

        public static string Wrap(this string s, string prefix, string suffix)
        {
            // Null or empty input gives an empty string with no prefix or suffix, for example
            // "x".Wrap("(", ")") gives "(x)".
            if (!string.IsNullOrEmpty(s))
                return $"{prefix}{s}{suffix}";
            return string.Empty;
        }
    }
}
