/*
 * Reads the book identifier for one ePub mode from metadata keys. The "-type" key selects which
 * value key to read: type "isbn" reads path + "-isbn". When that ISBN value is empty, it switches
 * to the "uuid" type and its value.
 */
using System;
using CalnoVia.Properties;

namespace GedcomPublisher
{
    internal sealed class Identifier
    {
        public Identifier(PropertiesContext propertiesContext, EPubFileMode ePubFileMode)
        {
            string path = "metadata." + ePubFileMode.Code() + "-identifier";

            Type = propertiesContext.File.GetValueString(path + "-type");
            Value = propertiesContext.File.GetValueString(path + "-" + Type);

            if (string.IsNullOrEmpty(Value) && Type.Equals(kIdentifierTypeIsbn))
            {   // fallback to UUID if ISBN is not available
                Type = kIdentifierTypeUuid;
                Value = propertiesContext.File.GetValueString(path + "-" + Type);
            }
        }

		public string Type { get; }
		public string Value { get; }

        private const string kIdentifierTypeIsbn = "isbn";
        private const string kIdentifierTypeUuid = "uuid";
    }
}
