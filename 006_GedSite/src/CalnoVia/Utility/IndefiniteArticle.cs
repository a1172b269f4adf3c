/*
 * Chooses an indefinite article for a phrase from its first word, using AvsAn for English cultures
 * and returning the caller's default otherwise. GetHandler fills the shared stop-word set before
 * returning the English delegate, which relies on that set.
 */
using System;
using System.Collections.Generic;

using AvsAnLib;
using AvsAnResult = AvsAnLib.AvsAn.Result;

namespace CalnoVia.Utility
{
    public static class IndefiniteArticle
    {
        /// <summary>
        /// Null until GetHandler sees an English culture; each such call replaces it with a new
        /// set.
        /// </summary>
        private static HashSet<string> _englishStopWords;

        /// <summary>Returns a delegate that chooses the indefinite article for the given culture.</summary>
        /// <returns>a handler that returns the default value if the culture is not English</returns>
        public static IndefiniteArticleHandler GetHandler(string culture)
        {
            // Matching is exact and case-sensitive, so "en-US" gets the default handler.
            if (culture == "en" || culture == "en-au" || culture == "en-gb" || culture == "en-us")
            {
                SetEnglishStopWords();
                return EnUs;
            }
            else
            {
                return DefaultValueHandler;
            }
        }

        private static string GetWord(string text)
        {
            int index = text.IndexOf(' ');
            // Cuts at the first space: "on the road" gives "on"; text without a space is returned
            // whole.
            return index != -1 ? text.Substring(0, index) : text;
        }

        private static void SetEnglishStopWords()
        {
            _englishStopWords = new HashSet<string>()
            { 
                "a",
                "an",
                "in",
                "on",
                "the"
            };
        }

        private static string EnUs(string text, string defaultValue)
        {
            string lowerCaseWord = GetWord(text).ToLower();
            // Stop words and "-ing" words get no article: "the house" or "running" yield an empty
            // string, and defaultValue is not used.
            if (_englishStopWords.Contains(lowerCaseWord) || lowerCaseWord.EndsWith("ing"))
            {
                return string.Empty;
            }
            else
            {
                AvsAnResult avsAnResult = AvsAn.Query(lowerCaseWord);
                return avsAnResult.Article;
            }
        }

        private static string DefaultValueHandler(string text, string defaultValue)
        {
            return defaultValue;
        }
    }
}
