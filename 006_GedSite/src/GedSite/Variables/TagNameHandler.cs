/*
 * Formats a name tag. With no parameters, or with only "NP" in any case, it uses the whole
 * formatted name from FormatN. Any other parameters hand the work to a TagNamePartHandler, which
 * then takes this object's place as Handler.
 */
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using CalnoVia.Genealogy;

namespace GedSite.Variables
{
    class TagNameHandler : TagValueHandler
    {
        public TagNameHandler(FormatterContext context, string parameters)
        {
            if (parameters.Length > 0 && !parameters.EqualsIgnoreCase("NP"))
            {
                // Handler points at the part handler, so callers that go through Handler never
                // reach this object's GetTagValue.
                Handler = new TagNamePartHandler(context, parameters).Handler;
            }
            else
            {
                Handler = this;
            }
        }

        public override string GetTagValue(FormatterContext context, Participant participant, Tag tag)
        {
            if (tag is TagName name)
            {
                return name.FormatN();
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
