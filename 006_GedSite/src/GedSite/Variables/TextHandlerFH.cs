/*
 * Text handler for one source application. Each Format overload removes private notes through
 * FhPrivateNotes and then replaces text codes through the GedSiteTextCodes instance made in
 * Initialize. Initialize must therefore run before any call that reaches ReplaceVariables; until
 * then _textCodes is null. Empty input returns nothing or an empty string.
 */
using System.Text;
using CalnoVia.Text;
using CalnoVia.Genealogy.FamilyHistorian;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
    sealed class TextHandlerFH : ITextHandler
    {
        private OutputContext _outputContext;
        private GedSiteTextCodes _textCodes;

        public int Depth { get; set; }

        public void Format(StringBuilder sb, IVariableDispatcher dispatcher, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            sb.Append(ReplaceVariables(text));
        }

        public string Format(IVariableDispatcher dispatcher, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            return ReplaceVariables(text);
        }

        public void Format(IVariableDispatcher dispatcher, StringBuilder sink, StringBuilder text)
        {
            if (text.Length == 0)
            {
                return;
            }
            // Text with no '[' only has private notes removed and skips the text-code replacement;
            // all other text goes through both steps.
            if (text.IndexOf('[') == -1)
            {
                sink.Append(FhPrivateNotes.Remove(text.ToString()));
                return;
            }
            sink.Append(ReplaceVariables(text.ToString()));
        }

        public void Initialize(object applicationObject)
        {
            // If the object is not an OutputContext, the cast gives null and that null is passed
            // to GedSiteTextCodes.
            _outputContext = applicationObject as OutputContext;
            _textCodes = new GedSiteTextCodes(_outputContext);
        }

        private string ReplaceVariables(string text)
        {
            text = FhPrivateNotes.Remove(text);
            return _textCodes.Replace(text, true);
        }
    }
}
