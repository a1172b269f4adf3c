/*
 * Base class for variables that emit a value taken from a tag. The constructor prefixes its first
 * code with T> (or uses T>D when no code is given), so code D with parameters NP requests T>D:NP
 * from the dispatcher. If the returned handler is not a TagValueHandler, the dispatcher itself
 * becomes Handler. Emit asks the subclass to fill participant and tag, appends the child's value
 * and reports whether it was non-empty. IncludePrefix is forwarded to the child.
 */
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
   
   

   abstract internal class TagHandler : IVariableHandler
      {
      protected TagValueHandler childHandler;

      protected Participant participant;

      protected Tag tag;

      public TagHandler( FormatterContext context, string parameters )
         {
         Handler = this;

         var cp = new CodeAndParameters( parameters );
         if( !string.IsNullOrEmpty( cp.Code ) )
            {
            cp.Code = "T>" + cp.Code;
            }
         else
            {
            cp.Code = "T>D";
            }

         var ivh = context.VariableDispatcher.GetItemHandler( context, cp.Code + ":" + cp.Parameters );
         childHandler = ivh as TagValueHandler;

         if( childHandler == null )
            {
            Handler = context.VariableDispatcher;
            }
         }

      public abstract bool GetParticipantAndTag( FormatterContext context );

      public IVariableHandler Handler { get; protected set; }

      public bool IncludePrefix
         {
         get => childHandler.IncludePrefix;
         set => childHandler.IncludePrefix = value;
         }

      public virtual bool Emit( FormatterContext context, string parameters )
         {
         string result = string.Empty;

         if( GetParticipantAndTag( context ) )
            {
            result = childHandler.GetTagValue( context, participant, tag );
            context.StringBuilder.Append( result );
            }

         return result.Length > 0;
         }
      }
   }
