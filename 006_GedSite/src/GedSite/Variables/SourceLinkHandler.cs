/*
 * Renders a source citation variable from parameters holding an optional 'H:' prefix, a numeric
 * source id and optional text, split at ':' with '\' as the escape. All the work happens in the
 * constructor; Emit only appends the stored value and reports whether it was non-empty. A missing
 * or non-numeric id leaves the value empty. A valid id is added to the output's source references
 * even when sources are hidden, and an href is taken only when they are shown.
 */
using System;
using CalnoVia.Genealogy;
using CalnoVia.Html;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
   sealed internal class SourceLinkHandler : IVariableHandler
      {
      private readonly string _value;

      public SourceLinkHandler( FormatterContext context, string parameters )
         {
         Handler = this;
         _value = string.Empty;

         var h = parameters.StartsWithIgnoreCase("H:");
         if( h )
            {
            parameters = parameters.Substring( "H:".Length, parameters.Length - "H:".Length );
            }

         var (s1, s2, _) = parameters.SplitAt( ':', '\\' );
         if( s1.Length == 0 )
            {
            return;
            }

         if( !Int32.TryParse( s1, out var id ) )
            {
            return;
            }

         var url = string.Empty;
         var vc = (VariableContext)context.AppContext!;
         var soc = vc.OutputContext!;
         if( soc.SourceLink.ShowSources )
            {
            url = soc.SourceLink.GetHRef( id );
            }

         soc.SourceReferences.AddReference( id );

         // With H: the value is the bare href. For example, 'H:12' gives source 12's link, or
         // empty text when sources are hidden.
         if( h )
            {
            _value = url;
            return;
            }

         if( string.IsNullOrEmpty( s2 ) )
            {
            if( !Database.Sources.TryGetItem( id, out var src ) )
               {
               return;
               }

            s2 = src.Parts["Title"];
            }

         if( string.IsNullOrEmpty( url ) )
            {
            _value = s2;
            return;
            }

         var hb = new HtmlBuilder();
         hb.TagOpen( "a", HtmlUtility.GetHRefAttribute( url ) );
         hb.Append( s2 );
         hb.TagClose();

         _value = hb.ToString();
         }

      public IVariableHandler Handler { get; }
      public bool IncludePrefix { get; set; }

      public bool Emit( FormatterContext context, string parameters )
         {
         context.StringBuilder.Append( _value );
         return !string.IsNullOrEmpty( _value );
         }
      }
   }
