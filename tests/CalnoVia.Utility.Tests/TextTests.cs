/*
 * These tests cover the sentence punctuation helpers, the text parser, the line offset of a
 * prepared script, and group-aware paging. The EndOfSentence cases show when the ending is added,
 * replaces trailing separators or goes inside quotes and before signal-marked text.
 * StartOfSentence capitalizes the first visible letter past markup. TextParser walks
 * comma-separated tokens, and PagerByGroups drives a local handler whose log records each page
 * boundary.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using CalnoVia.Scripting;
using CalnoVia.Text;
using CalnoVia.Utility;
using Xunit;

namespace CalnoVia.Utility.Tests
{
    public class TextTests
    {
        [Theory]
        [InlineData("born in Kent", "born in Kent.")]
        [InlineData("born in Kent, ", "born in Kent.")]
        [InlineData("What?", "What?")]
        [InlineData("said \"yes\"", "said \"yes.\"")]
        [InlineData("in Kent\u0002<sup>1</sup>\u0001", "in Kent.\u0002<sup>1</sup>\u0001")]
        [InlineData("John (a farmer)\u0004", "John (a farmer)\u0004.")]
        public void EndOfSentencePlacesThePeriod(string sentence, string expected)
        {
            var sb = new StringBuilder(sentence);
            // The first set holds the characters stripped from the end (",;") and the second the
            // characters that already end a sentence (".?!"), as the ", " and "?" cases show.
            new EndOfSentence(",;", ".?!").AddEndingText(sb, ".");
            Assert.Equal(expected, sb.ToString());
        }

        [Fact]
        public void EndOfSentenceVariants()
        {
            var sb = new StringBuilder("said \"yes\"");
            // With PeriodPosition.After the period goes outside the closing quote instead of
            // inside it.
            new EndOfSentence(",", ".") { PeriodAndQuote = EndOfSentence.PeriodPosition.After }.AddEndingText(sb, ".");
            Assert.Equal("said \"yes\".", sb.ToString());

            // Citation text is appended right after the period, and exhibit text after a
            // separating space, giving "said \"yes\".<sup>1</sup> <img/>".
            new EndOfSentenceForCitations(",", ".").AddEndingText(sb, "<sup>1</sup>");
            new EndOfSentenceForExhibits(",", ".").AddEndingText(sb, "<img/>");
            Assert.Equal("said \"yes\".<sup>1</sup> <img/>", sb.ToString());

            Assert.Equal("in Kent. ", EndOfSentence.RemoveSignalCharacters("in\u0003 Kent.\u0002<sup>1</sup>\u0001 ", 0, true));
            Assert.Equal("Kent<sup>1</sup>", EndOfSentence.RemoveSignalCharacters("Kent\u0002<sup>1</sup>\u0001\u0004"));
        }

        /// <summary>
        /// Cases: leading spaces are trimmed and the letter after the tag and the entity is
        /// capitalized; a sentence starting with a digit is left as it is; with capitalization off,
        /// "the" stays lower case.
        /// </summary>
        [Theory]
        [InlineData(true, true, "  <a href=\"p.htm\">&ldquo;the</a> farm", "<a href=\"p.htm\">&ldquo;The</a> farm")]
        [InlineData(false, true, " 1900 was", " 1900 was")]
        [InlineData(false, false, "the farm", "the farm")]
        public void StartOfSentenceCapitalizesTheFirstVisibleLetter(bool removeWhitespace, bool capitalize, string sentence, string expected)
        {
            var sb = new StringBuilder(sentence);
            new StartOfSentence(removeWhitespace) { CapitalizeFirstLetter = capitalize }.AdjustSentenceStart(sb);
            Assert.Equal(expected, sb.ToString());
        }

        [Fact]
        public void TextParserReadsTokens()
        {
            var tp = new TextParser(" principal , witness");
            var roles = new List<string>();
            // GetRole returns an empty token at the end of the text, which ends the loop, and
            // MoveAhead steps over the comma that GetToken stopped on.
            for (string role; (role = GetRole(tp)).Length > 0; tp.MoveAhead())
            {
                roles.Add(role);
            }
            Assert.Equal(new[] { "principal", "witness" }, roles);
            // Peeking beyond the end of the text gives '\0' rather than throwing.
            Assert.Equal('\0', tp.Peek(1));

            tp.Reset("A>3+");
            // MoveTo stops on the '>' itself, so one MoveAhead is needed to reach "3+".
            tp.MoveTo(">", false);
            tp.MoveAhead();
            Assert.Equal("3+", tp.Substring(tp.Position));

            // The escaped colon does not split, so the first part keeps "a\\:b" and the split
            // happens at the second colon.
            Assert.Equal(("a\\:b", "c", 2), "a\\:b:c".SplitAt(':', '\\'));
        }

        private static string GetRole(TextParser tp)
        {
            tp.MovePastWhitespace();
            return tp.GetToken(',');
        }

        [Fact]
        public void ScriptTextReferenceFindsTheScriptInTheTemplate()
        {
            var reference = new ScriptTextReference("int x = 1;\nreturn x;", new Template(), "test");
            Assert.Contains("return x;", reference.GetScript());
            // The Template preparer puts two lines before the script, so the script's first line
            // is the prepared text's third line and the offset is 2.
            Assert.Equal(2, reference.LineOffset);
        }

        private sealed class Template : IScriptPreparer
        {
            public string Prepare(string script) => "class A {\nvoid Run() {\n" + script + "\n}}";
        }

        [Fact]
        public void PagerStartsAGroupOnANewPageWhenTheReserveIsShort()
        {
            // With 4 items per page and a reserve of 2, page 1 takes A's three items (indexes
            // 0-2); the one slot left is fewer than the reserve, so group B starts page 2, and C
            // joins it at index 5 because there is still room.
            var handler = new Pages();
            new PagerByGroups<Key>(new[] { "A", "A", "A", "B", "B", "C" }.Select(k => new Key(k)), handler, CultureInfo.InvariantCulture).RenderCollection();
            Assert.Equal("1:A[0-2]AAA|2:B[3-5]BBC|", handler.Log.ToString());
        }

        private sealed class Key(string key) : IPagerByGroupsKey
        {
            public string GroupKey => key;
        }

        /// <summary>
        /// The page size is fixed at 4 and the reserve at 2; each page start is logged as its
        /// number, the group key of the current item and the inclusive item indexes, each item as
        /// its key, and each page end as '|'.
        /// </summary>
        private sealed class Pages : IPagedItemHandler<Key>
        {
            public StringBuilder Log { get; } = new();
            public int ItemsPerPage => 4;
            public int Reserve => 2;
            public void CollectionStart(IPager<Key> pager, IEnumerable<Key> collection) { }
            public void CollectionEnd(IPager<Key> pager, IEnumerable<Key> collection) { }
            public void PageStart(IPager<Key> pager, IEnumerable<Key> collection, int pageNumber, int firstItem, int lastItem) => Log.Append($"{pageNumber}:{pager.Item.GroupKey}[{firstItem}-{lastItem}]");
            public void PageEnd(IPager<Key> pager, IEnumerable<Key> collection, int pageNumber, int firstItem, int lastItem) => Log.Append('|');
            public void RenderItem(IPager<Key> pager, IEnumerable<Key> collection, Key item) => Log.Append(item.GroupKey);
        }
    }
}
