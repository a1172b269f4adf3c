/*
 * Adapts RootsTrust-style sentence templates to the shared variable formatter. ParseFormat
 * rewrites backslash style codes and every '*' into angle-bracket switches before the base parser
 * runs, and the overridden hooks then adjust what the base parser produces. AdjustTokens renames
 * member tokens through the two static maps, resolves '*' back-references, turns a trailing period
 * into a stop variable and can add note tokens. AdjustItems makes sure a stop variable is emitted.
 */
using System;
using System.Collections.Generic;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
   internal sealed class RootsTrustParser : Parser
      {
      private const char kEscapeCharacterRT = '\0';

      /// <summary>
      /// Built once and shared by every instance, with case-insensitive lookups. AdjustTokens
      /// passes it, together with _optionMap, to MapVariable.
      /// </summary>
      private static readonly Dictionary<string, VariableMapInfo> _variableMap = InitializeVariableMap();
      private static readonly Dictionary<string, string> _optionMap = InitializeOptionMap();

      private readonly bool _addNoteTokens;

      /// <summary>
      /// Replaces each LIT:* member with the text of the first member seen at the same nesting
      /// level. Depth rises at IfOpen or VariableOpen and falls at ParenClose, and that level's
      /// slot is cleared each time, so a star copies only a sibling and never an outer member.
      /// Members are already mapped when AdjustTokens calls this, so the copy is mapped text. A
      /// star with no earlier member at its level gets empty text, and stars outside any group are
      /// left alone.
      /// </summary>
      private void FixSwitchBackReference()
         {
         var sv = 0;
         var lit = new String[10];

         for( var i = 0; i < tokens.Count; ++i )
            {
            var t = tokens[i];
            if( t.TokenType == TokenType.IfOpen || t.TokenType == TokenType.VariableOpen )
               {
               ++sv;
               lit[sv - 1] = String.Empty;
               }
            else if( sv > 0 && t.TokenType == TokenType.ParenClose )
               {
               lit[sv - 1] = String.Empty;
               --sv;
               }

            else if( sv > 0 && t.TokenType == TokenType.Member && t.Text.EqualsIgnoreCase( "lit:*" ) )
               {
               t.Text = lit[sv - 1];
               }

            else if( sv > 0 && t.TokenType == TokenType.Member && lit[sv - 1].IsNullOrEmpty() )
               {
               lit[sv - 1] = t.Text;
               }
            }
         }

      private static Dictionary<string, string> InitializeOptionMap()
         {
         return
            new Dictionary<string, string>( System.StringComparer.OrdinalIgnoreCase )
               {
               { "id", "ID" }, { "date:np", "NP" }, { "place:np", "NP" }, { "place2:np", "NP" },
               { "venue:np", "NP" }, { "venue2:np", "NP" }
               };
         }

      /// <summary>
      /// The entries for p1, p2, person, spouse, otherperson, hisher and himher pass true as the
      /// third argument, and all others pass false. The bold, ital and und entries map to
      /// themselves; because lookups ignore case, they match the &lt;BOLD&gt;-style switches that
      /// ParseFormat writes.
      /// </summary>
      private static Dictionary<string, VariableMapInfo> InitializeVariableMap()
         {
         var result =
            new Dictionary<string, VariableMapInfo>( System.StringComparer.OrdinalIgnoreCase );

         AddVariableMapInfo( result, new VariableMapInfo( "stop", "stop", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "alink", "alink", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "date", "D:WP", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "place", "L:ND:IN", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "venue", "L:I2:CG:AT", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "place2", "L:I3:ND:IN", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "venue2", "L:I4:CG:AT", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "description", "M", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "relationship", "M:Relation", false ) );
         AddVariableMapInfo( result,
                             new VariableMapInfo( "iswas", "EXPR:S:rootstrust.is-was", false ) );
         AddVariableMapInfo( result,
                             new VariableMapInfo( "arewere", "EXPR:S:rootstrust.are-were", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "isalive", "S:LIVING:T", false ) );

         AddVariableMapInfo( result, new VariableMapInfo( "p1", "P1", true ) );
         AddVariableMapInfo( result, new VariableMapInfo( "p2", "P2", true ) );
         AddVariableMapInfo( result, new VariableMapInfo( "person", "C", true ) );
         AddVariableMapInfo( result, new VariableMapInfo( "spouse", "CO", true ) );
         AddVariableMapInfo( result, new VariableMapInfo( "otherperson", "W", true ) );
         AddVariableMapInfo( result, new VariableMapInfo( "hisher", "C:PP", true ) );
         AddVariableMapInfo( result, new VariableMapInfo( "himher", "C:PO", true ) );

         AddVariableMapInfo( result, new VariableMapInfo( "bold", "bold", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "/bold", "/bold", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "ital", "ital", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "/ital", "/ital", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "und", "und", false ) );
         AddVariableMapInfo( result, new VariableMapInfo( "/und", "/und", false ) );

         return result;
         }

      public RootsTrustParser( bool addNoteTokens )
         {
         _addNoteTokens = addNoteTokens;
         SetRootsTrustTokens();

         SwitchVariableParser = new RootsTrustSwitchParser();
         }

      private void SetRootsTrustTokens()
         {
         // Replaces any inherited table, so only these five characters and whatever
         // SetSymbolCharacters adds are special. '}' becomes ParenClose, the token that
         // FixSwitchBackReference and RootsTrustSwitchParser treat as the end of a group.
         tokenTypeByChar = new Dictionary<char, TokenType>();

         SetTokenCharacter( '{', TokenType.VariableOpen );
         SetTokenCharacter( '|', TokenType.VariableClose );
         SetTokenCharacter( '}', TokenType.ParenClose );
         SetTokenCharacter( '<', TokenType.SwitchOpen );
         SetTokenCharacter( '>', TokenType.SwitchClose );
         escapeCharacter = kEscapeCharacterRT;

         SetSymbolCharacters();
         }

      public override List<IEmitter> ParseFormat( string template )
         {
         // Each control word must be followed by a space, so '\b0 ' is never caught by the '\b '
         // rule. For example, '\b John\b0 ' becomes '<BOLD>John</BOLD>'.
         if( template.IndexOf( '\\' ) != -1 )
            {
            template = template.Replace( "\\b ", "<BOLD>" );
            template = template.Replace( "\\b0 ", "</BOLD>" );
            template = template.Replace( "\\i ", "<ITAL>" );
            template = template.Replace( "\\i0 ", "</ITAL>" );
            template = template.Replace( "\\ul ", "<UND>" );
            template = template.Replace( "\\ul0 ", "</UND>" );
            }

         if( template.IndexOf( '*' ) != -1 )
            {
            template = template.Replace( "*", "<LIT:*>" );
            }

         return base.ParseFormat( template );
         }

      private TokenType GetTokenType( int index )
         {
         return index < tokens.Count ? tokens[index].TokenType : TokenType.None;
         }

      /// <summary>
      /// Declines when the switch is the last token or is followed by a literal with visible text.
      /// Otherwise the next token's text goes to SwitchVariableParser. On success the switch
      /// becomes a SwitchToken, and a whitespace-only literal after it is retyped to None.
      /// </summary>
      protected override bool HandleSwitch( int index )
         {
         if( index + 1 == tokens.Count )
            {
            return false;
            }

         if( GetTokenType( index + 1 ) == TokenType.Literal && tokens[index + 1].Text.Trim() != "" )
            {
            return false;
            }

         var token = tokens[index + 1];
         if( SwitchVariableParser.Parse( tokens, index, token.Text ) )
            {
            tokens[index] = new SwitchToken( SwitchVariableParser );
            if( token.TokenType == TokenType.Literal )
               {
               token.TokenType = TokenType.None;
               }

            return true;
            }

         return false;
         }

      protected override void AdjustTokens()
         {
         foreach (var t in tokens)
            {
            if (t.TokenType == TokenType.Member)
               {
               t.Text =
                  MapVariable( _variableMap, _optionMap, ':', t.Text );
               }
            }

         FixSwitchBackReference();

         // A template ending in a bare '.' literal, such as one ending '{date}.', ends with the
         // stop variable instead.
         var lastToken = tokens[tokens.Count - 1];

         if( lastToken.TokenType == TokenType.Literal && lastToken.Text.Equals( "." ) )
            {
            lastToken.TokenType = TokenType.Member;
            lastToken.Text = "stop";
            }

         if( _addNoteTokens )
            {
            ParserExtensions.AddNoteTokens( this, tokens, " ", "M:NOTE" );
            }
         }

      /// <summary>
      /// Scans backwards for a stop variable in any case. If none is found, it inserts one ahead of
      /// the final item, which stays last.
      /// </summary>
      protected override void AdjustItems()
         {
         for( var i = items.Count - 1; i >= 0; --i )
            {
            if( items[i] is EmitVariable ev && ev.VariableText.EqualsIgnoreCase( "stop" ) )
               {
               return;
               }
            }

         items.Insert( items.Count - 1, new EmitVariable( "stop" ) );
         }

      protected override VariableMapInfo AdjustUnmappedVariable( string text, string inputName,
                                                                 string inputOptions )
         {
         // lit is not in _variableMap, so it is kept under its own name with the raw text. Other
         // unknown names go to the base handling.
         if( inputName.EqualsIgnoreCase( "lit" ) )
            {
            return new VariableMapInfo( inputName, inputName, text, string.Empty, false );
            }

         return base.AdjustUnmappedVariable( text, inputName, inputOptions );
         }
      }
   }
