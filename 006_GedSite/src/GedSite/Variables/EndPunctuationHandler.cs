/*
 * Closes a sentence with punctuation unless the variable context is marked as continued. The
 * constructor reads the clause and sentence punctuation strings and the period placement for
 * parentheses and quotes from dispatcher settings. It lets parameter codes override the placement
 * and builds one EndOfSentence that every Emit reuses. Emit looks past HTML tags and whitespace to
 * the last visible character to decide whether a period is still needed.
 */
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using System.Text;

namespace GedSite.Variables;

internal sealed class EndPunctuationHandler : IVariableHandler
{
    private const string kPeriod = ".";

    private readonly EndOfSentence endOfSentence;

    public EndPunctuationHandler(FormatterContext context, string parameters)
    {
        Handler = this;

        var dispatcher = (context.VariableDispatcher as VariableDispatcher)!;
        var clausePunctuation = dispatcher.GetStringsValue("strings-sentences.clause-punctuation");
        var sentencePunctuation = dispatcher.GetStringsValue("strings-sentences.sentence-punctuation");
        var periodParen = GetPosition(dispatcher, "period-paren");
        var periodQuote = GetPosition(dispatcher, "period-quote");

        var codeAndParameters = new CodeAndParameters(parameters);

        // AP and BP set the parenthesis placement to After or Before, and AQ and BQ do the same
        // for quotes. A later code for the same setting wins, and any other code throws
        // ParserException.
        while (codeAndParameters.Code.Length > 0)
        {
            switch (codeAndParameters.Code)
            {
                case "AP":
                    periodParen = EndOfSentence.PeriodPosition.After;
                    break;
                case "BP":
                    periodParen = EndOfSentence.PeriodPosition.Before;
                    break;
                case "AQ":
                    periodQuote = EndOfSentence.PeriodPosition.After;
                    break;
                case "BQ":
                    periodQuote = EndOfSentence.PeriodPosition.Before;
                    break;
                default:
                    throw new ParserException(string.Format("Unrecognized Parameter '{0}'", codeAndParameters.Code));
            }

            codeAndParameters.Reset(codeAndParameters.Parameters);
        }

        endOfSentence = new EndOfSentence(clausePunctuation, sentencePunctuation)
        {
            PeriodAndParen = periodParen,
            PeriodAndQuote = periodQuote,
        };
    }

    public IVariableHandler Handler { get; }

    public bool IncludePrefix { get; set; }

    public bool Emit(FormatterContext context, string parameters)
    {
        var dispatcher = (context.VariableDispatcher as VariableDispatcher)!;
        if (!dispatcher.VariableContext.IsContinued)
        {
            var lastChar = GetLastVisibleCharacter(context.StringBuilder);
            // If the last visible character is not already ending punctuation, a period is added.
            // Otherwise "\0" is passed as the ending text instead.
            if (endOfSentence.EndingPunctuation.IndexOf(lastChar) == -1)
            {
                endOfSentence.AddEndingText(context.StringBuilder, kPeriod);
            }
            else
            {
                endOfSentence.AddEndingText(context.StringBuilder, "\0");
            }
        }
        else
        {
            // A continued sentence gets no punctuation. Only trailing spaces are removed, not tabs
            // or newlines.
            while ((context.StringBuilder.Length > 0) && (context.StringBuilder[^1] == ' '))
            {
                context.StringBuilder.Length -= 1;
            }
        }
        return true;
    }

    private static EndOfSentence.PeriodPosition GetPosition(VariableDispatcher dispatcher, string key)
    {
        var dispatcherKey = "format." + key;
        var value = dispatcher.VariableContext.PropertiesContext.File.GetValueString(dispatcherKey);
        // Any value other than "after", ignoring case, yields Before.
        if (value.EqualsIgnoreCase("after"))
        {
            return EndOfSentence.PeriodPosition.After;
        }
        return EndOfSentence.PeriodPosition.Before;
    }

    private static char GetLastVisibleCharacter(StringBuilder sb)
    {
        bool inTag = false;
        // Scans backwards, so '>' starts a tag and '<' ends it. For example, "Smith.</a> " skips
        // the space and the tag and returns '.'. Spaces and control characters are skipped, and an
        // empty or tag-only buffer returns '\0'.
        for (int i = sb.Length; i > 0;)
        {
            char c = sb[--i];
            if (c == '<')
            {
                inTag = false;
                continue;
            }
            if (c == '>')
            {
                inTag = true;
                continue;
            }
            if (inTag) continue;
            if (c <= ' ') continue;
            return c;
        }
        return '\0';
    }
}
