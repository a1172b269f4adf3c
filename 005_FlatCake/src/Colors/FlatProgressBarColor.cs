/*
 * Maps a paint state, together with the global FlatOptions mode and color, onto one fixed set of
 * five progress bar colors: border, fill, fill text, thumb and thumb text. On its first call
 * GetColors builds a string-keyed table from InitializeColors and keeps it in _colors. On every
 * call it then folds Hover and Pressed into Normal, asks the mode's GetKey for a key and looks
 * that key up. The table stores only normal, disabled and focused entries, which is why the
 * folding must come before the key is built. A key the table lacks raises an
 * InvalidOperationException instead of falling back to a default palette.
 */
using System;
using System.Collections.Generic;

namespace FlatCake.Colors {
    /// <summary>
    /// Holds no instance state; the lazily built table is the only shared value, so every caller
    /// reads the same ProgressBarColors entries. FlatOptions.Options is read on each GetColors call
    /// rather than when the table is built. Switching mode or accent color therefore takes effect
    /// on the next lookup without rebuilding or invalidating anything.
    /// </summary>
    public static class FlatProgressBarColor {
        /// <summary>
        /// Stays null until the first successful GetColors call, then is set once and never cleared
        /// or replaced for the rest of the process. Its keys are lowercase strings of the form
        /// mode-color-state, such as "dark-teal-focused". Because the dictionary uses the default
        /// ordinal, case-sensitive string comparer, they must match what GetKey produces character
        /// for character.
        /// </summary>
        private static Dictionary<string, ProgressBarColors>? _colors;

        /// <summary>
        /// Gets the colors.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <exception cref="System.InvalidOperationException">
        /// Unknown {nameof(ProgressBarColors)} key '{key}'
        /// </exception>
        public static ProgressBarColors GetColors(PaintState state) {
            // Builds lazily: the table and its 84 ProgressBarColors values, each parsing five
            // color strings, are created on the first request, not when the class is loaded. Later
            // calls skip straight to the key lookup.
            if (_colors == null) {
                // If InitializeColors throws, for example because a duplicate key was added to the
                // initializer, this assignment never happens and _colors stays null. Every later
                // call then repeats the whole build and throws again, so the failure shows up at
                // each paint, not just the first.
                _colors = InitializeColors();
            }
            // The table has no hover or pressed entries, so these two states are turned into
            // Normal before the key is built. Without this step, a hovered or pressed bar would
            // ask for a key ending in a hover or pressed suffix (if GetKey spells them so) and
            // fall through to the exception below. Disabled and Focused, along with any other
            // state value, pass through unchanged.
            if (state == PaintState.Hover || state == PaintState.Pressed) {
                // Reassigns only the local copy of the enum parameter, so the caller's own value
                // is untouched. Example: Pressed in dark mode with color red becomes Normal and so
                // gets exactly the entry a Normal state gets, which in the table for
                // dark-red-normal is thumb #EF0000 with #FFF thumb text on a #333 fill.
                state = PaintState.Normal;
            }
            // Mode and color are read from the global options on every call, so the key always
            // reflects the current theme even though the table is fixed. GetKey is an extension on
            // the mode value that combines it with the color and the already-folded state. The
            // table only works if GetKey yields the same mode-color-state spelling used in
            // InitializeColors.
            var key = FlatOptions.Options.Mode.GetKey(FlatOptions.Options.Color, state);
            // TryGetValue keeps a missing key from surfacing as a KeyNotFoundException and lets
            // the method report the offending key in its own message. ProgressBarColors is a
            // readonly struct, so the value handed back is a copy, and a caller cannot change the
            // shared table entry through it.
            if (_colors.TryGetValue(key, out var value)) {
                // A hit returns the stored entry directly. Example: light mode, color blue, state
                // Focused, if GetKey yields "light-blue-focused", gives border and thumb #00BFFF
                // with #000 thumb text on a #F8F8F8 fill with #333 fill text.
                return value;
            }
            // Reached when the combination of mode, color and folded state has no entry, for
            // instance when a color is chosen whose six keys were never added here, or a state
            // remains that is not normal, disabled or focused. Because the message quotes the key
            // exactly as GetKey built it, it shows which spelling the table is missing.
            throw new InvalidOperationException($"Unknown {nameof(ProgressBarColors)} key '{key}'");
        }

        /// <summary>
        /// Builds the full table from literals: 14 colors times two modes times three states gives
        /// 84 entries. Each ProgressBarColors constructor call turns its five strings into Color
        /// values through GetColor, so all parsing happens once, here. Adding a color means adding
        /// all six of its entries. Leaving one out does not fail at build time; it throws in
        /// GetColors only when that exact combination is first requested.
        /// </summary>
        private static Dictionary<string, ProgressBarColors> InitializeColors() {
            // Shared layout by mode: light entries use border #CCC, fill #F8F8F8 and fill text
            // #333; dark entries use border #555, fill #333 and fill text #F8F8F8. Disabled
            // entries ignore the accent: thumb #CCC with #999 text in light mode, thumb #333 with
            // #888 text in dark mode. Focused entries copy the thumb color into the border, except
            // light silver and light white, which use #333, and light yellow, which uses #880.
            // Some accents differ by mode, such as lime #00C000 in light and #00FF00 in dark. A
            // collection initializer calls Add, so a repeated key throws ArgumentException here.
            return new Dictionary<string, ProgressBarColors>() {
                { "light-black-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#333",
                    thumbTextColor: "#FFF") },
                { "light-black-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-black-focused", new ProgressBarColors(
                    borderColor: "#333",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#333",
                    thumbTextColor: "#FFF") },
                  { "dark-black-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#000",
                    thumbTextColor: "#FFF") },
                { "dark-black-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-black-focused", new ProgressBarColors(
                    borderColor: "#000",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#000",
                    thumbTextColor: "#FFF") },
                { "light-blue-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#00BFFF",
                    thumbTextColor: "#000") },
                { "light-blue-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-blue-focused", new ProgressBarColors(
                    borderColor: "#00BFFF",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#00BFFF",
                    thumbTextColor: "#000") },
                  { "dark-blue-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#00BFFF",
                    thumbTextColor: "#000") },
                { "dark-blue-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-blue-focused", new ProgressBarColors(
                    borderColor: "#00BFFF",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#00BFFF",
                    thumbTextColor: "#000") },
                { "light-brown-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#D2691E",
                    thumbTextColor: "#FFF") },
                { "light-brown-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-brown-focused", new ProgressBarColors(
                    borderColor: "#D2691E",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#D2691E",
                    thumbTextColor: "#FFF") },
                  { "dark-brown-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#D2691E",
                    thumbTextColor: "#FFF") },
                { "dark-brown-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-brown-focused", new ProgressBarColors(
                    borderColor: "#D2691E",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#D2691E",
                    thumbTextColor: "#FFF") },
                { "light-green-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#228B22",
                    thumbTextColor: "#FFF") },
                { "light-green-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-green-focused", new ProgressBarColors(
                    borderColor: "#228B22",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#228B22",
                    thumbTextColor: "#FFF") },
                  { "dark-green-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#228B22",
                    thumbTextColor: "#FFF") },
                { "dark-green-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-green-focused", new ProgressBarColors(
                    borderColor: "#228B22",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#228B22",
                    thumbTextColor: "#FFF") },
                { "light-lime-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#00C000",
                    thumbTextColor: "#FFF") },
                { "light-lime-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-lime-focused", new ProgressBarColors(
                    borderColor: "#00C000",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#00C000",
                    thumbTextColor: "#FFF") },
                  { "dark-lime-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#00FF00",
                    thumbTextColor: "#000") },
                { "dark-lime-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-lime-focused", new ProgressBarColors(
                    borderColor: "#00FF00",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#00FF00",
                    thumbTextColor: "#000") },
                { "light-magenta-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#FF1493",
                    thumbTextColor: "#FFF") },
                { "light-magenta-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-magenta-focused", new ProgressBarColors(
                    borderColor: "#FF1493",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#FF1493",
                    thumbTextColor: "#FFF") },
                  { "dark-magenta-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#FF1493",
                    thumbTextColor: "#FFF") },
                { "dark-magenta-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-magenta-focused", new ProgressBarColors(
                    borderColor: "#FF1493",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#FF1493",
                    thumbTextColor: "#FFF") },
                { "light-orange-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#FF8C00",
                    thumbTextColor: "#FFF") },
                { "light-orange-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-orange-focused", new ProgressBarColors(
                    borderColor: "#FF8C00",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#FF8C00",
                    thumbTextColor: "#FFF") },
                  { "dark-orange-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#FF8C00",
                    thumbTextColor: "#FFF") },
                { "dark-orange-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-orange-focused", new ProgressBarColors(
                    borderColor: "#FF8C00",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#FF8C00",
                    thumbTextColor: "#FFF") },
                { "light-pink-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#DA70D6",
                    thumbTextColor: "#FFF") },
                { "light-pink-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-pink-focused", new ProgressBarColors(
                    borderColor: "#DA70D6",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#DA70D6",
                    thumbTextColor: "#FFF") },
                  { "dark-pink-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#DA70D6",
                    thumbTextColor: "#FFF") },
                { "dark-pink-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-pink-focused", new ProgressBarColors(
                    borderColor: "#DA70D6",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#DA70D6",
                    thumbTextColor: "#FFF") },
                { "light-purple-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#9370DB",
                    thumbTextColor: "#FFF") },
                { "light-purple-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-purple-focused", new ProgressBarColors(
                    borderColor: "#9370DB",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#9370DB",
                    thumbTextColor: "#FFF") },
                  { "dark-purple-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#B390FB",
                    thumbTextColor: "#FFF") },
                { "dark-purple-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-purple-focused", new ProgressBarColors(
                    borderColor: "#B390FB",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#B390FB",
                    thumbTextColor: "#FFF") },
                { "light-red-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#DC143C",
                    thumbTextColor: "#FFF") },
                { "light-red-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-red-focused", new ProgressBarColors(
                    borderColor: "#DC143C",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#DC143C",
                    thumbTextColor: "#FFF") },
                  { "dark-red-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#EF0000",
                    thumbTextColor: "#FFF") },
                { "dark-red-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-red-focused", new ProgressBarColors(
                    borderColor: "#EF0000",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#EF0000",
                    thumbTextColor: "#FFF") },
                { "light-silver-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#444") },
                { "light-silver-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-silver-focused", new ProgressBarColors(
                    borderColor: "#333",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#444") },
                  { "dark-silver-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#DDD",
                    thumbTextColor: "#222") },
                { "dark-silver-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-silver-focused", new ProgressBarColors(
                    borderColor: "#DDD",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#DDD",
                    thumbTextColor: "#222") },
                { "light-teal-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#008080",
                    thumbTextColor: "#FFF") },
                { "light-teal-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-teal-focused", new ProgressBarColors(
                    borderColor: "#008080",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#008080",
                    thumbTextColor: "#FFF") },
                  { "dark-teal-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#008080",
                    thumbTextColor: "#FFF") },
                { "dark-teal-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-teal-focused", new ProgressBarColors(
                    borderColor: "#008080",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#008080",
                    thumbTextColor: "#FFF") },
                { "light-white-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#FFF",
                    thumbTextColor: "#000") },
                { "light-white-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-white-focused", new ProgressBarColors(
                    borderColor: "#333",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#FFF",
                    thumbTextColor: "#000") },
                  { "dark-white-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#FFF",
                    thumbTextColor: "#000") },
                { "dark-white-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-white-focused", new ProgressBarColors(
                    borderColor: "#FFF",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#FFF",
                    thumbTextColor: "#000") },
                { "light-yellow-normal", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#FFFF00",
                    thumbTextColor: "#222") },
                { "light-yellow-disabled", new ProgressBarColors(
                    borderColor: "#CCC",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#CCC",
                    thumbTextColor: "#999") },
                { "light-yellow-focused", new ProgressBarColors(
                    borderColor: "#880",
                    fillColor: "#F8F8F8",
                    fillTextColor: "#333",
                    thumbColor: "#FFFF00",
                    thumbTextColor: "#222") },
                  { "dark-yellow-normal", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#FFFF00",
                    thumbTextColor: "#222") },
                { "dark-yellow-disabled", new ProgressBarColors(
                    borderColor: "#555",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#333",
                    thumbTextColor: "#888") },
                { "dark-yellow-focused", new ProgressBarColors(
                    borderColor: "#FFFF00",
                    fillColor: "#333",
                    fillTextColor: "#F8F8F8",
                    thumbColor: "#FFFF00",
                    thumbTextColor: "#222") }
            };
        }
    }
}
