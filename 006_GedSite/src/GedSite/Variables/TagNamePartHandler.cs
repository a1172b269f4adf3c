/*
 * Outputs chosen parts of a name tag, taken from the part list given before the first ':' in the
 * parameters. One part name returns that part as it is. Several names return their non-empty
 * values joined by single spaces, in the order listed. Any tag that is not a TagName gives an
 * empty string.
 */
using System;
using System.Text;
using CalnoVia.VariableFormatter;
using CalnoVia.Genealogy;

namespace GedSite.Variables
{
    class TagNamePartHandler : TagValueHandler
    {
        private static readonly char[] _delimiters = new char[] { '+', ' ', ',' };

        private readonly string[] _partNames;

        public TagNamePartHandler(FormatterContext context, string parameters)
        {
            Handler = this;
            string[] split = parameters.Split(':');
            // Text after the first ':' is ignored. Example: "Given+Surname:x" and "Given Surname"
            // both give the list ["Given", "Surname"].
            _partNames = split[0].Split(_delimiters);
        }

        public override string GetTagValue(FormatterContext context, Participant participant, Tag tag)
        {
            if (tag is not TagName name)
            {
                return string.Empty;
            }
            if (_partNames.Length == 1)
            {
                // With a single name the part value is returned unchanged, with no emptiness
                // check.
                return name.Parts[_partNames[0]];
            }
            var sbOutput = new StringBuilder();
            for (int i = 0; i < _partNames.Length; i++)
            {
                string namePart = name.Parts[_partNames[i]];
                if (!string.IsNullOrEmpty(namePart))
                {
                    if (sbOutput.Length > 0)
                    {
                        sbOutput.Append(' ');
                    }
                    sbOutput.Append(namePart);
                }
            }
            return sbOutput.ToString();
        }
    }
}
