/*
 * A variable handler whose only effect is to set TagSuppressed on the application's
 * VariableContext when emitted. It writes nothing, returns false and ignores prefix requests.
 */
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
   sealed internal class SuppressTagHandler : IVariableHandler
      {
      public SuppressTagHandler( FormatterContext context, string parameters )
         {
         Handler = this;
         }

      public IVariableHandler Handler { get; }

      public bool IncludePrefix
         {
         get => false;
         set { }
         }

      public bool Emit( FormatterContext context, string parameters )
         {
         ( (VariableContext)context.AppContext! ).TagSuppressed = true;
         return false;
         }
      }
   }
