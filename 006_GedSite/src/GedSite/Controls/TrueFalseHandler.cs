using CalnoVia.VariableFormatter;

namespace GedSite.Controls
{
   /// <summary>
   /// A text code that writes nothing and stands for a truth value, given by its parameters
   /// ("T", "TRUE", "Y", "YES" or "1" is true; anything else, or none, false): a group that
   /// holds the code, such as a [PRIVATE] part, is left out unless it is true.
   /// </summary>
   internal sealed class TrueFalseHandler : IVariableHandler
   {
      public TrueFalseHandler(FormatterContext context, string parameters)
      {
         Handler = this;
      }

      public IVariableHandler Handler { get; }

      public bool IncludePrefix
      {
         get => false;
         set { }
      }

      public bool Emit(FormatterContext context, string parameters)
      {
         switch ((parameters ?? string.Empty).Trim().ToUpperInvariant())
         {
            case "T":
            case "TRUE":
            case "Y":
            case "YES":
            case "1":
               return true;
            default:
               return false;
         }
      }
   }
}
