using CalnoVia.GEDCOM;
using GedSite.Variables;

namespace GedSite.Controls
{
   /// <summary>
   /// The codes that every sentence dispatcher knows before its own are added: the text styles
   /// (BOLD, /BOLD, ITAL…) that the source-template and TMG dispatchers also register.
   /// </summary>
   internal static class StandardHandlers
   {
      public static void Register(VariableDispatcher dispatcher)
      {
         HtmlPairHandler.RegisterHandlers(dispatcher);
      }
   }
}
