using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables;

/// <summary>
/// {VARIBALE~name} handler get the data identified by name from the GedSite data cache
/// </summary>
internal sealed class VariableTextCodeHandler : IVariableHandler
{
   /// <summary>
   /// Create a new VariableTextCodeHandler
   /// </summary>
   /// <param name="context">Shared formatter context</param>
   /// <param name="parameters">Identifier and parameters</param>
   public VariableTextCodeHandler(FormatterContext context, string parameters)
   {
      Handler = this;
      VariableContext varContext = context.AppContext as VariableContext;
      _outputContext = varContext!.OutputContext;
      var _ = new CodeAndParameters(parameters);
      _name = _.Code;
   }

   /// <summary>
   /// Gets handler called by Fomatter
   /// </summary>
   public IVariableHandler Handler { get; }

   /// <summary>
   /// Gets or sets a value indicating whether one variable can build an HTML prefix and another use it. 
   /// depreciated
   /// </summary>
   public bool IncludePrefix { get; set; }

   /// <summary>
   /// Called form Formatter.Output to emit the text 
   /// </summary>
   /// <param name="context">Shared formatter context</param>
   /// <param name="parameters">Variable identifier and parameters</param>
   public bool Emit(FormatterContext context, string parameters)
   {
      if (_name.IsNullOrEmpty())
      {
         return false;
      }

      var value = _outputContext.GetDataItem(_name);
      if (value.IsNullOrEmpty())
      {
         return false;
      }

      context.StringBuilder.Append(value);

      return true;
   }

   private readonly string _name;
   private readonly OutputContext _outputContext;
}
