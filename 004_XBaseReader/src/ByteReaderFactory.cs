/*
 * Creates the record reader for a given record length and encoding: ByteReaderLE on little-endian
 * hosts, NotImplementedException on any other host.
 */
using System;
using System.Text;

namespace XBaseReader
{
    internal static class ByteReaderFactory
    {
        public static IByteReader GetByteReader(int recordLength, Encoding encoding)
        {
            if (BitConverter.IsLittleEndian)
                return new ByteReaderLE(recordLength, encoding);
            else
                throw new NotImplementedException(string.Format("{0} is not implemented for this platform", nameof(IByteReader)));
        }
    }
}
