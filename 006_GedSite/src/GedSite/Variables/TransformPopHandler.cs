/*
 * Emit pops the latest entry from the context's Transforms stack when one exists, and returns true
 * even when the stack is empty.
 */
using CalnoVia.VariableFormatter;

namespace GedSite.Variables;

public sealed class TransformPopHandler : IVariableHandler
{
   public TransformPopHandler(FormatterContext context, string parameters)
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
      if (context.Transforms.Count > 0)
      {
         context.Transforms.Pop();
      }

      return true;
   }

}
