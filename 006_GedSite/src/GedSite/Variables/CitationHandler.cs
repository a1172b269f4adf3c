/*
 * Splits citation parameters into a source number and detail text at construction, then at emit
 * time passes them to PersonEntryCitation when the output context shows citations. The number and
 * detail are separated by ':', or by ';' after a case-insensitive TMG: prefix.
 */
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables;

internal sealed class CitationHandler : IVariableHandler
{
    private const int kNotFound = -1;
    private const string kTMGPrefix = "TMG:";

    private readonly string srcDetail;
    private readonly int srcNumber;

    public CitationHandler(FormatterContext context, string parameters)
    {
        Handler = this;
        char separatorChar = ':';
        srcNumber = kNotFound;
        srcDetail = string.Empty;
        bool isTMG = parameters.StartsWithIgnoreCase(kTMGPrefix);
        if (isTMG)
        {
            separatorChar = ';';
            parameters = parameters.Substring(kTMGPrefix.Length, parameters.Length - kTMGPrefix.Length);
        }
        var (s, rest, _) = parameters.SplitAt(separatorChar, '\\');
        if (s.Length == 0) return;
        (srcNumber, _) = ParseSourceAndSurety(s);
        // When the leading part is not a number, the whole parameter text becomes the detail. For
        // example, "see notes" gives -1 and "see notes".
        if (srcNumber == kNotFound)
        {
            rest = parameters;
        }
        if (isTMG)
        {
            // Escapes the semicolon inside &amp; so the split does not cut the entity, then keeps
            // only the text up to the next unescaped ';'. For example, "TMG:12;p. 4;x" gives 12
            // and "p. 4".
            rest = rest.Replace("&amp;", "&amp\\;");

            (srcDetail, _, _) = rest.SplitAt(separatorChar, '\\');
            srcDetail = srcDetail.Replace("&amp\\;", "&amp;");
        }
        else
        {
            srcDetail = rest;
        }
    }

    public IVariableHandler Handler { get; }

    public bool IncludePrefix { get; set; }

    public bool Emit(FormatterContext context, string parameters)
    {
        var variableContext = (context.AppContext as VariableContext)!;
        var outputContext = variableContext.OutputContext;
        // Returns false only when citations are hidden. A null reference list still returns true
        // without writing anything.
        if (!outputContext.ShowCitations) return false;

        var citationReferences = outputContext.CitationReferences;

        if (citationReferences is not null)
        {
            PersonEntryCitation.Add(outputContext, citationReferences, srcNumber, srcDetail, context.StringBuilder);
        }

        return true;
    }

    private static (int srcNumber, int srcSurety) ParseSourceAndSurety(string text)
    {
        foreach (var c in text)
        {
            // Only digits and ':' are accepted. "12:3" gives (12, 3), "12" gives (12, -1), and
            // "12a" gives (-1, -1).
            if (!char.IsDigit(c) && c != ':') return (kNotFound, kNotFound);
        }
        var (s1, s2, _) = text.SplitAt(':');
        if (s1.Length == 0) return (kNotFound, kNotFound);
        var n1 = int.Parse(s1);
        if (s2.Length == 0) return (n1, kNotFound);
        var n2 = int.Parse(s2);
        return (n1, n2);
    }
}
