/*
 * Chooses a text handler from the exact, case-sensitive name of the source application: two named
 * applications get their own handlers, and any other name gets TextHandlerGS. Each handler is
 * initialized with the output context before it is returned, so callers get one ready to format. A
 * null name throws on the Equals call.
 */
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
    static class TextHandlerFactory
    {
        public static ITextHandler GetTextHandler(OutputContext outputContext, string sourceApplication)
        {
            ITextHandler textHandler;

            if (sourceApplication.Equals("TMG Project"))
            {
                textHandler = new TextHandlerForTmg();
            }
            else if (sourceApplication.Equals("Family Historian"))
            {
                textHandler = new TextHandlerFH();
            }
            else
            {
                textHandler = new TextHandlerGS();
            }
            textHandler.Initialize(outputContext);
            return textHandler;
        }
    }
}
