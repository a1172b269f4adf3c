/*
 * Turns a tag's memo into formatted text for a variable, after parsing its option codes once in
 * the constructor. GetTagValue picks a memo part: a named part, a witness note keyed by the
 * participant's person ID, or a mix of the principal note and the witness note. It then runs the
 * text through the dispatcher's text handler and adds CSS classes to bare list and table tags.
 * Last, it applies the case change, the indefinite article and the prefix. Every option is stored
 * in readonly fields, so later calls only read this state.
 */
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using CalnoVia.Utility;
using CalnoVia.Genealogy;

namespace GedSite.Variables
{
    class TagMemoHandler : TagValueHandler
    {
        private const string kMemoPartText = "Text";
        private const string kMemoPartNote = "Note";
        /// <summary>
        /// The NOTE1 code is matched case-sensitively and maps to the part name "Note", not to
        /// "NOTE1".
        /// </summary>
        private const string kMemoPartNote1 = "NOTE1";
        /// <summary>
        /// Set by any of the four note-combination codes; when true and no named part is set,
        /// GetMemoPart builds its result from the principal note and the witness note instead of
        /// the Text/Note fallback.
        /// </summary>
        private readonly bool _appendingNote;

        /// <summary>
        /// Each combination code sets its own flag, but GetMemoPart tests them in the order NORWN,
        /// WNORN, NANDWN, WNANDN, so when several are given the first in that order wins.
        /// </summary>
        private const string kMemoPartNoteOrWitnessNote = "NORWN";
        private readonly bool _noteOrWitnessNote;

        private const string kMemoPartWitnessNoteOrNote = "WNORN";
        private readonly bool _witnessNoteOrNote;

        private const string kMemoPartWitnessNoteAndNote = "WNANDN";
        private readonly bool _witnessNoteAndNote;

        private const string kMemoPartNoteAndWitnessNote = "NANDWN";
        private readonly bool _noteAndWitnessNote;

        /// <summary>
        /// Option codes read from the parameter string; any code that matches none of them is taken
        /// as the name of a memo part.
        /// </summary>
        private const string kParameterAddArticle = "A";
        private const string kParameterAddPrefix = "PF";
        private const string kParameterAddPeriodPrefix = "PFP";
        private const string kParameterLowercaseFirst = "LF";
        private const string kParameterUppercaseFirst = "UF";

        private readonly bool _addIndefiniteArticle;
        private readonly bool _addPrefix;
        private readonly bool _addPeriodPrefix;
        private readonly bool _lowercaseFirst;
        private readonly string _namedPart;
        private readonly string _prefix;
        private readonly bool _uppercaseFirst;

        /// <summary>
        /// True when the current variable code ends in "&gt;wm" (any case); the named part is then
        /// treated as a suffix after the participant's ID key.
        /// </summary>
        public bool IsWitnessMemo { get; set; }

        public TagMemoHandler(FormatterContext context, string parameters)
        {
            Handler = this;

            IsWitnessMemo = context.CurrentCode.EndsWithIgnoreCase(">wm");
            var codeParam = new CodeAndParameters(parameters);
            // CodeAndParameters splits off one code at a time, and the loop ends when no code is
            // left.
            while (codeParam.Code.Length > 0)
            {
                // The remainder is captured before the switch so that the PF case can replace it
                // after it has consumed its own prefix text.
                parameters = codeParam.Parameters;
                switch (codeParam.Code)
                {
                    case kParameterAddArticle:
                        _addIndefiniteArticle = true;
                        break;

                    case kParameterAddPrefix:
                        if (codeParam.Parameters?.Length > 0)
                        {
                            // Splits at the first ':' (with '\\' as the second argument); the
                            // trimmed text before it becomes the prefix and only the text after it
                            // is parsed for more codes. A prefix that trims to empty leaves
                            // _addPrefix false.
                            var split = codeParam.Parameters.SplitOnceAt(':', '\\');
                            _prefix = split.Before.TrimEnd();
                            _addPrefix = _prefix.Length > 0;
                            parameters = split.After;
                        }
                        break;

                    case kParameterAddPeriodPrefix:
                        // PFP uses a fixed ". " prefix, but GetTagValue sends it through
                        // AddPeriodPrefix rather than the plain prefix path.
                        _prefix      = ". ";
                        _addPrefix   = true;
                        _addPeriodPrefix = true;
                        break;

                    case kParameterLowercaseFirst:
                    case kParameterUppercaseFirst:
                        // Both flags are assigned each time, so whichever of LF or UF comes last
                        // wins and the other is cleared.
                        _lowercaseFirst = codeParam.Code.Equals(kParameterLowercaseFirst);
                        _uppercaseFirst = codeParam.Code.Equals(kParameterUppercaseFirst);
                        break;

                    case kMemoPartNote1:
                        _namedPart = kMemoPartNote;
                        break;

                    case kMemoPartNoteAndWitnessNote:
                        _noteAndWitnessNote = true;
                        _appendingNote = true;
                        break;

                    case kMemoPartNoteOrWitnessNote:
                        _noteOrWitnessNote = true;
                        _appendingNote = true;
                        break;

                    case kMemoPartWitnessNoteOrNote:
                        _witnessNoteOrNote = true;
                        _appendingNote = true;
                        break;

                    case kMemoPartWitnessNoteAndNote:
                        _witnessNoteAndNote = true;
                        _appendingNote = true;
                        break;

                    // If several unrecognised codes appear, only the last one is kept as the part
                    // name.
                    default:
                        _namedPart = codeParam.Code;
                        break;
                }
                codeParam = new CodeAndParameters(parameters);
            }
            // Worked examples for a witness memo: no part or "NOTE1" gives "Note" → "note" → "",
            // and "Note1" gives "1" → "". "NOTE2" gives "2". The empty or remaining suffix is then
            // appended to the "@ID@" key.
            if (IsWitnessMemo)
            {
                _namedPart ??= string.Empty;
                _namedPart   = _namedPart.ToLower().Replace("note", string.Empty);
                if (_namedPart == "1")
                {
                    _namedPart = string.Empty;
                }
            }
        }

        public override string GetTagValue(FormatterContext context, Participant participant, Tag tag)
        {
            // The casts assume the context carries this application's dispatcher and variable
            // context; dispatcher is used for every call, and appContext only when A is set.
            VariableDispatcher dispatcher = context.VariableDispatcher as VariableDispatcher;
            VariableContext    appContext = context.AppContext as VariableContext;
            string             memoPart;
            if (IsWitnessMemo)
            {
                // For a witness memo the part name becomes an "@ID@suffix" key, so it is never
                // null and GetMemoPart always takes its named-part path.
                memoPart = GetWitnessNotePart(participant, _namedPart);
            }
            else
            {
                memoPart = _namedPart;
            }
            string output = GetMemoPart(participant, tag.Memo, memoPart);
            // Sets the text handler one depth below the current context before the memo text is
            // formatted through it.
            dispatcher.TextHandler.Depth = context.Depth + 1;
            output = dispatcher.TextHandler.Format(dispatcher, output);
            // Classes are added after text formatting, so tags produced by the text handler are
            // also covered.
            output = AddClassParameters(output);
            // The case change runs before the article and the prefix are added, so it affects the
            // first letter of the memo text itself.
            if (_lowercaseFirst)
            {
                output = output.LowercaseFirstNonSpace();
            }
            else if (_uppercaseFirst)
            {
                output = output.CapitalizeFirstLetter();
            }
            // The article is only looked up for non-empty text and goes in front of it with
            // AddPrefix, giving " a text". A later prefix goes in front of that.
            if (_addIndefiniteArticle)
            {
                if (output.Length > 0)
                {
                    output = AddPrefix(output, appContext.GetIndefiniteArticle(output, string.Empty));
                }
            }
            // A non-punctuation prefix gets spaces on both sides, as in " in text". A prefix
            // starting with punctuation, such as ";", gets no leading space, giving "; text".
            if (output.Length > 0 && _addPrefix)
            {
                if (_addPeriodPrefix)
                {
                    output = AddPeriodPrefix(context, output);
                }
                else if (!context.PunctuationHandler.IsPunctuation(_prefix[0]))
                {
                    output = " " + _prefix + " " + output;
                }
                else
                {
                    output = _prefix + " " + output;
                }
            }
            return output;
        }

        /// <summary>
        /// Decides between ". " and " " from the last non-whitespace character already in the
        /// context's output builder. An empty builder returns the text unchanged.
        /// </summary>
        private static string AddPeriodPrefix(FormatterContext context, string output)
        {
            if (context.StringBuilder.Length == 0)
            {
                return output;
            }

            int i = context.StringBuilder.Length - 1;
            while (i >= 0 && char.IsWhiteSpace(context.StringBuilder[i]))
            {
                i--;
            }
            // If the builder holds only whitespace, i ends at -1 and the ". " form is used.
            // Example: builder "He died." gives " text". Builder "He died," gives ". text",
            // because a comma does not count as punctuation here.
            bool isPunctuation = i >= 0 && 
                                 context.PunctuationHandler.IsPunctuation(context.StringBuilder[i]) && 
                                 context.StringBuilder[i] != ',';
            return (isPunctuation ? " " : ". ") + output;
        }

        private static string AddClassParameters(string text)
        {
            // Only text that contains markup and lacks a "<div class=\"gs-ft " block is changed.
            // Only the exact bare tags "<ul>", "<ol>" and "<table>" get classes; tags that already
            // have attributes are left alone.
            if (text.IndexOf('<') > -1 && text.IndexOf("<div class=\"gs-ft ") == -1)
            {
                text = text.Replace("<ul>", "<ul class=\"gs-pe-ul\">");
                text = text.Replace("<ol>", "<ol class=\"gs-pe-ol\">");
                text = text.Replace("<table>", "<table class=\"gs-pe-table\">");
            }
            return text;
        }

        private string GetMemoPart(Participant participant, NamedParts memo, string part)
        {
            // An empty memo gives an empty string whichever options are set.
            if (memo.Count == 0)
            {
                return string.Empty;
            }

            // A named part, including any witness key, is returned directly with no fallback to
            // other parts.
            if (part != null)
            {
                return memo[part];
            }

            if (_appendingNote)
            {
                if (_noteOrWitnessNote)
                {
                    // NORWN reads "NOTE" for a principal and the participant's "@ID@" witness note
                    // for anyone else, with no fallback between them.
                    return memo[participant.IsPrincipal ? "NOTE" : GetWitnessNotePart(participant, string.Empty)];
                }
                else if (_witnessNoteOrNote)
                {
                    // WNORN prefers a non-empty witness note for a non-principal and otherwise
                    // falls back to "NOTE".
                    if (!participant.IsPrincipal)
                    {
                        string witnessNote = memo[GetWitnessNotePart(participant, string.Empty)];
                        if (!witnessNote.IsNullOrEmpty())
                        {
                            return witnessNote;
                        }
                    }
                    return memo["NOTE"];
                }
                string note = memo["NOTE"];
                // A principal has no witness note here, so the trimmed join below reduces to the
                // note alone. Example: note "Born at home" and witness note "Present" give "Born
                // at home Present" for NANDWN.
                string witNote = participant.IsPrincipal ? string.Empty : memo[GetWitnessNotePart(participant, string.Empty)];
                if (_noteAndWitnessNote)
                {
                    return (note + " " + witNote).Trim();
                }
                else if (_witnessNoteAndNote)
                {
                    return (witNote + " " + note).Trim();
                }
            }
            else
            {
                // With no named part and no combination code, the Text part is used when
                // non-empty, then the Note part, and otherwise an empty string.
                if (!string.IsNullOrEmpty(memo[kMemoPartText]))
                {
                    return memo[kMemoPartText];
                }
                if (!string.IsNullOrEmpty(memo[kMemoPartNote]))
                {
                    return memo[kMemoPartNote];
                }
            }
            return string.Empty;
        }
        private static string GetWitnessNotePart(Participant participant, string namedPart)
        {
            // Builds the key "@" + person ID + "@" + suffix; with person ID I12 and suffix "2"
            // this gives "@I12@2".
            return $"@{participant.Person.ID}@{namedPart}";
        }
    }
}
