/*
 * Emits a nested sentence template taken from the strings values. Code C looks up the parameters
 * as a key, code S prefixes them with 'strings-', and any other code leaves the template empty.
 * The template is parsed once in the constructor with the output context's base parser. Each Emit
 * formats it into a reused buffer, appends the result and clears the buffer.
 */
using System.Collections.Generic;
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
   sealed internal class StringTemplateHandler : IVariableHandler
      {
      private readonly List<IEmitter> _items;
      private readonly OutputContext _outputContext;
      private readonly StringBuilder sb;

      public StringTemplateHandler( FormatterContext context, string parameters )
         {
         Handler = this;
         var vd = (VariableDispatcher)context.VariableDispatcher!;
         var ac = (VariableContext)context.AppContext!;
         _outputContext = ac.OutputContext;

         var template = string.Empty;
         sb = new StringBuilder();
         var cp = new CodeAndParameters( parameters );
         switch( cp.Code )
            {
            case "C":
               template = vd.GetStringsValue( cp.Parameters );
               break;
            case "S":
               template = vd.GetStringsValue( "strings-" + cp.Parameters );
               break;
            }

         _items = _outputContext.BaseParser.ParseFormat( template );
         }

      public IVariableHandler Handler { get; }

      public bool IncludePrefix
         {
         get => false;
         set { }
         }

      public bool Emit( FormatterContext context, string parameters )
         {
         _outputContext.FormatSentence( _items, sb );
         // Returns false without appending when formatting produced nothing; in that case the
         // buffer is already empty for the next call.
         if( sb.Length == 0 )
            {
            return false;
            }

         context.StringBuilder.Append( sb );
         sb.Length = 0;

         return true;
         }
      }
   }
