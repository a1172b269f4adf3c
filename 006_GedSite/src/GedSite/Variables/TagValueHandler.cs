/*
 * Abstract base for tag handlers. Subclasses set Handler to the object that should do the
 * formatting: themselves, or a delegate such as a name-part handler. They also share two helpers,
 * one that adds a suffix and one that adds a space-padded prefix. Emit always returns false.
 */
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using CalnoVia.Genealogy;

#pragma warning disable CA1822 // Mark members as static

namespace GedSite.Variables
{
    abstract class TagValueHandler : IVariableHandler
    {
        public abstract string GetTagValue(FormatterContext context, Participant participant, Tag tag);

        public bool Emit(FormatterContext context, string parameters)
        {
            return false;
        }
        public bool IncludePrefix { get; set; }
        public IVariableHandler Handler { get; protected set; }

        protected string AddSuffix(string text, string suffix)
        {
            if (suffix.Length > 0)
            {
                // The suffix is skipped if the text already ends with it, as judged by
                // EndsWithIgnoreSpace, so it is never doubled.
                if (!text.EndsWithIgnoreSpace(suffix))
                {
                    text += suffix;
                }
            }
            return text;
        }
        protected string AddPrefix(string text, string prefix)
        {
            if (prefix.Length > 0)
            {
                // Yields " prefix text", with a leading space. An empty prefix leaves the text
                // unchanged.
                text = " " + prefix + " " + text;
            }
            return text;
        }
    }
}
