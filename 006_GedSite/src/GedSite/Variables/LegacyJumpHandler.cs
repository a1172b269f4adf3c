/*
 * Picks which sentence variant to use for the current tag, based on which of date, place and
 * description are filled in. The eight constants number the combinations, and each one is an index
 * into the caller's jump-target list, whose entry is the value returned. A date counts as filled
 * when its formatted text is non-empty, a place only when the tag is an event with a place, and a
 * description when the memo's Text part is non-empty.
 */
using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables
{
    /// <summary>
    /// Delegate invoked by formatter to get jump location for a sentence
    /// for tags without "Type" metadata.
    /// </summary>
    internal sealed class LegacyJumpHandler : IJumpHandler
    {
        /// <summary>
        /// Order of the variants a template must supply: index 0 for all three filled through 7 for
        /// none, so a template that covers every case needs eight targets.
        /// </summary>
        const int kVarAllFilled = 0;
        const int kVarDateFilled = 1;
        const int kVarPlaceFilled = 2;
        const int kVarDescFilled = 3;
        const int kVarDateAndDescFilled = 4;
        const int kVarPlaceAndDescFilled = 5;
        const int kVarDateAndPlaceFilled = 6;
        const int kVarAllEmpty = 7;

        readonly List<int> _jumpTargets;

        /// <summary>
        /// Initializes a new instance of the <see cref="LegacyJumpHandler"/> class.
        /// </summary>
        /// <param name="jumpTargets">The list of jump targets</param>
        public LegacyJumpHandler(List<int> jumpTargets) => _jumpTargets = jumpTargets;

        /// <summary>
        /// Gets the jump to location from the indicated context.
        /// This is used to enable different output sentences depending
        /// on which tag members are present.
        /// </summary>
        /// <param name="context">The variable formatter context instance.</param>
        /// <returns>Jump target index.</returns>
        public int GetJumpIndex(FormatterContext context)
        {
            var variableContext = (context.AppContext as VariableContext);

            var tag = variableContext.Tag;
            // A missing tag is treated as having nothing filled.
            if (tag == null)
            {
                return ValidateJumpIndex(kVarAllEmpty);
            }

            // Example: a date and a description but no place reaches kVarDateAndDescFilled, so the
            // fifth target, _jumpTargets[4], is returned.
            if (!string.IsNullOrEmpty(tag.Date.Format()))
            {
                if (GetTagPlace(tag) != null)
                {
                    if (!string.IsNullOrEmpty(GetDescription(tag.Memo)))
                    {
                        return ValidateJumpIndex(kVarAllFilled);
                    }

                    return ValidateJumpIndex(kVarDateAndPlaceFilled);
                }

                if (!string.IsNullOrEmpty(GetDescription(tag.Memo)))
                {
                    return ValidateJumpIndex(kVarDateAndDescFilled);
                }

                return ValidateJumpIndex(kVarDateFilled);
            }
            else if (GetTagPlace(tag) != null)
            {
                if (!string.IsNullOrEmpty(GetDescription(tag.Memo)))
                {
                    return ValidateJumpIndex(kVarPlaceAndDescFilled);
                }

                return ValidateJumpIndex(kVarPlaceFilled);
            }
            else
            {
                if (!string.IsNullOrEmpty(GetDescription(tag.Memo)))
                {
                    return ValidateJumpIndex(kVarDescFilled);
                }
            }

            return ValidateJumpIndex(kVarAllEmpty);
        }

        private static string GetDescription(NamedParts memo)
        {
            if (memo != null)
            {
                return memo["Text"];
            }

            return string.Empty;
        }

        private static Place GetTagPlace(Tag tag) => (tag as TagEvent)?.Place;

        /// <summary>
        /// Maps a variant number to its target. A template with too few variants throws a
        /// ParserException that names the variant one-based, e.g. index 5 with five targets reports
        /// variation 6.
        /// </summary>
        private int ValidateJumpIndex(int index)
        {
            if (index < _jumpTargets.Count)
            {
                return _jumpTargets[index];
            }

            throw new ParserException($"Attempt to use sentence template variation {index + 1} that does not exist");
        }
    }
}
