/*
 * A tag handler that always outputs an empty string. The constructor that takes a context and
 * parameters ignores them and only chains to the parameterless one, so this class can be built the
 * same way as the other handlers.
 */
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

#pragma warning disable RCS1163 // Unused parameter.

namespace GedSite.Variables
{
    class TagValueEmptyHandler : TagValueHandler
    {
        public TagValueEmptyHandler()
        {
            Handler = this;
        }

        public TagValueEmptyHandler(FormatterContext context, string parameters)
            : this()
        {
        }

        public override string GetTagValue(FormatterContext context, Participant participant, Tag tag)
        {
            return string.Empty;
        }
    }
}
