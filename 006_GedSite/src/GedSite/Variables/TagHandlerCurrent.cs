/*
 * Supplies the tag currently held in the VariableContext, along with that tag's participant for
 * the output subject. TagHandler emits nothing when either is missing.
 */
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
   sealed internal class TagHandlerCurrent : TagHandler
      {
      public TagHandlerCurrent( FormatterContext context, string parameters )
         : base( context, parameters )
         {
         }

      public override bool GetParticipantAndTag( FormatterContext context )
         {
         var vc = (VariableContext)context.AppContext!;
         var soc = vc.OutputContext!;
         participant = vc.Tag?.Participants.Get( soc.Subject );
         tag = vc.Tag;
         return participant != null && tag != null;
         }
      }
   }
