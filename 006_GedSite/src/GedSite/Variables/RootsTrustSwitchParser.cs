/*
 * Accepts a RootsTrust switch when, scanning forward from it, a VariableClose token comes before
 * any ParenClose, or neither appears. It then records the next token's text as an RTV switch
 * variable with no alternative text. The properties keep these values until the next Parse call.
 */
using System.Collections.Generic;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
   sealed internal class RootsTrustSwitchParser : ISwitchParser
      {
      public bool Parse( List<Token> tokens, int index, string token )
         {
         for( var i = index + 1; i < tokens.Count; i++ )
            {
            if( tokens[i].TokenType == TokenType.ParenClose )
               {
               return false;
               }

            if( tokens[i].TokenType == TokenType.VariableClose )
               {
               break;
               }
            }

         SwitchOperator = "RTV";
         SwitchType = SwitchType.RootsTrustVariable;
         SwitchVariable = token;
         AlternativeText = string.Empty;
         return true;
         }

      public SwitchType SwitchType { get; private set; }
      public string SwitchOperator { get; private set; }
      public string SwitchVariable { get; private set; }
      public string AlternativeText { get; private set; }
      }
   }
