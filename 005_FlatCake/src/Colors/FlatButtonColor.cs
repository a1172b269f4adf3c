/*
 * Maps the current theme mode, the current theme colour and a paint state to the background,
 * border and foreground colours of a flat button. The table is built on the first GetColors call
 * and kept in a static field for the life of the process. Each lookup reads the global FlatOptions
 * mode and colour again and builds its key with the GetKey helpers, so only the state comes from
 * the caller. The colour strings are parsed once when the table is built, so lookups cost only a
 * key build and a dictionary search.
 */
namespace FlatCake.Colors
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Flat button color methods and dictionary
	/// </summary>
	internal static class FlatButtonColor
	{
		// A static collection of The Flat Colors
		// "light|dark-<FlatCake Color>-<Button State>"
		private static Dictionary<string, ButtonColors>? _colors;

		/// <summary>
		/// Get the colors of a flat button
		/// </summary>
		/// <param name="state">Control State (Normal, Focused, Hover, Pressed, or Disabled)</param>
		/// <returns>Colors for Flat Color</returns>
		public static ButtonColors GetColors(PaintState state)
		{
			// Built on first use; after that every call reads the same dictionary, and no entry is
			// added or replaced once it exists.
			_colors ??= InitializeColors();

			// Mode and colour are read on each call, so a theme change takes effect on the next
			// lookup without rebuilding the table. With mode Light, colour Red and state Pressed
			// the key is "light-red-pressed", which yields background crimson, border #ac000c and
			// foreground #fff.
			string key = FlatOptions.Options.Mode.GetKey(FlatOptions.Options.Color, state);

			// TryGetValue avoids a second search; ButtonColors is a struct, so the caller gets its
			// own copy of the three colours.
			if (_colors.TryGetValue(key, out ButtonColors colors))
			{
				// Found entries are returned as stored; no colour is derived or adjusted at lookup
				// time.
				return colors;
			}

			// The table has an entry for each of the 140 keys GetKey can produce (two modes, 14
			// colours, five states), and GetKey throws for unknown enum values itself, so this
			// line is reached only if an entry is missing or its key is misspelt.
			throw new InvalidOperationException($"Unknown {nameof(ButtonColors)} key '{key}'");
		}

		/// <summary>
		/// Each colour string is parsed by the ButtonColors constructor as the table is built, so
		/// all parsing happens on the first lookup. The collection initializer calls Add, so a
		/// duplicated key throws ArgumentException at build time. Entry order does not affect
		/// lookups. Light disabled entries all use #ccc, #bbb and #999, and dark disabled entries
		/// use #333 background with #888 foreground. Focused and hover share their values for every
		/// colour except dark yellow, whose borders differ. A new colour needs all ten keys.
		/// </summary>
		[SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Reviewed")]
		private static Dictionary<string, ButtonColors> InitializeColors()
		{
			// Ensure dictionary has id for all available colors in FlatColor class
			Dictionary<string, ButtonColors> colors = new Dictionary<string, ButtonColors>
			{
				//                                                               Background   Border        Foreground
				{ "light-black-normal", new ButtonColors("#333", "#666", "#fff") },
				{ "light-black-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-black-focused", new ButtonColors("#fff", "#0f990f", "#0f990f") },
				{ "light-black-hover", new ButtonColors("#fff", "#0f990f", "#0f990f") },
				{ "light-black-pressed", new ButtonColors("#333", "#666", "#fff") },
				{ "dark-black-normal", new ButtonColors("#000", "#666", "#fff") },
				{ "dark-black-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-black-focused", new ButtonColors("#333", "#000", "#48c848") },
				{ "dark-black-hover", new ButtonColors("#333", "#000", "#48c848") },
				{ "dark-black-pressed", new ButtonColors("#000", "#666", "#fff") },
				{ "light-blue-normal", new ButtonColors("deepskyblue", "#00a0dd", "#000") },
				{ "light-blue-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-blue-focused", new ButtonColors("#fff", "orange", "deepskyblue") },
				{ "light-blue-hover", new ButtonColors("#fff", "orange", "deepskyblue") },
				{ "light-blue-pressed", new ButtonColors("deepskyblue", "orange", "#fff") },
				{ "light-brown-normal", new ButtonColors("chocolate", "#d0671c", "#fff") },
				{ "light-brown-pressed", new ButtonColors("#333", "#d0671c", "#fff") },
				{ "light-brown-focused", new ButtonColors("#fff", "#333", "chocolate") },
				{ "light-brown-hover", new ButtonColors("#fff", "#333", "chocolate") },
				{ "light-green-normal", new ButtonColors("forestgreen", "darkgreen", "#fff") },
				{ "light-green-pressed", new ButtonColors("forestgreen", "darkgreen", "#fff") },
				{ "dark-blue-normal", new ButtonColors("deepskyblue", "#00a0dd", "#000") },
				{ "dark-blue-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-blue-focused", new ButtonColors("#fff", "deepskyblue", "deepskyblue") },
				{ "dark-blue-hover", new ButtonColors("#fff", "deepskyblue", "deepskyblue") },
				{ "dark-blue-pressed", new ButtonColors("deepskyblue", "#00b0dd", "#fff") },
				{ "dark-brown-normal", new ButtonColors("chocolate", "#d0671c", "#fff") },
				{ "dark-brown-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-brown-focused", new ButtonColors("#fff", "chocolate", "chocolate") },
				{ "dark-brown-hover", new ButtonColors("#fff", "chocolate", "chocolate") },
				{ "dark-brown-pressed", new ButtonColors("chocolate", "#d0671c", "#fff") },
				{ "light-brown-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-green-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-green-focused", new ButtonColors("#fff", "#000", "#000") },
				{ "light-green-hover", new ButtonColors("#fff", "#000", "#000") },
				{ "dark-green-normal", new ButtonColors("forestgreen", "darkgreen", "#fff") },
				{ "dark-green-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-green-focused", new ButtonColors("#fff", "darkgreen", "forestgreen") },
				{ "dark-green-hover", new ButtonColors("#fff", "darkgreen", "forestgreen") },
				{ "dark-green-pressed", new ButtonColors("forestgreen", "darkgreen", "#fff") },
				{ "light-lime-normal", new ButtonColors("#00c000", "#606000", "#fff") },
				{ "light-lime-pressed", new ButtonColors("#00c000", "#606000", "#fff") },
				{ "light-lime-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-lime-focused", new ButtonColors("#fff", "#000", "#000") },
				{ "light-lime-hover", new ButtonColors("#fff", "#000", "#000") },
				{ "dark-lime-normal", new ButtonColors("lime", "#0c0", "#000") },
				{ "dark-lime-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-lime-focused", new ButtonColors("#333", "lime", "lime") },
				{ "dark-lime-hover", new ButtonColors("#333", "lime", "lime") },
				{ "dark-lime-pressed", new ButtonColors("lime", "#0c0", "#000") },
				{ "light-magenta-normal", new ButtonColors("deeppink", "#e00080", "#fff") },
				{ "light-magenta-pressed", new ButtonColors("deeppink", "#e00080", "#fff") },
				{ "light-magenta-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-magenta-focused", new ButtonColors("#fff", "#e00080", "deeppink") },
				{ "light-magenta-hover", new ButtonColors("#fff", "#e00080", "deeppink") },
				{ "dark-magenta-normal", new ButtonColors("deeppink", "#e00080", "#fff") },
				{ "dark-magenta-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-magenta-focused", new ButtonColors("#fff", "#e00080", "deeppink") },
				{ "dark-magenta-hover", new ButtonColors("#fff", "#e00080", "deeppink") },
				{ "dark-magenta-pressed", new ButtonColors("deeppink", "#e00080", "#fff") },
				{ "light-teal-normal", new ButtonColors("teal", "#007070", "#fff") },
				{ "light-teal-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-teal-focused", new ButtonColors("#fff", "teal", "teal") },
				{ "light-teal-hover", new ButtonColors("#fff", "teal", "teal") },
				{ "light-teal-pressed", new ButtonColors("teal", "#007070", "#fff") },
				{ "dark-teal-normal", new ButtonColors("teal", "#007070", "#fff") },
				{ "dark-teal-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-teal-focused", new ButtonColors("#fff", "teal", "teal") },
				{ "dark-teal-hover", new ButtonColors("#fff", "teal", "teal") },
				{ "dark-teal-pressed", new ButtonColors("teal", "#007070", "#fff") },
				{ "light-orange-normal", new ButtonColors("darkorange", "#ff9c10", "#fff") },
				{ "light-orange-pressed", new ButtonColors("darkorange", "#ff9c10", "#fff") },
				{ "light-orange-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-orange-focused", new ButtonColors("#fff", "darkorange", "darkorange") },
				{ "light-orange-hover", new ButtonColors("#fff", "darkorange", "darkorange") },
				{ "dark-orange-normal", new ButtonColors("darkorange", "#ff9c10", "#fff") },
				{ "dark-orange-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-orange-focused", new ButtonColors("#fff", "darkorange", "darkorange") },
				{ "dark-orange-hover", new ButtonColors("#fff", "darkorange", "darkorange") },
				{ "dark-orange-pressed", new ButtonColors("darkorange", "#ff9c10", "#fff") },
				{ "light-pink-normal", new ButtonColors("orchid", "#ca60c6", "#fff") },
				{ "light-pink-pressed", new ButtonColors("orchid", "#ca60c6", "#fff") },
				{ "light-pink-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-pink-focused", new ButtonColors("#fff", "#ba50b6", "#ba50b6") },
				{ "light-pink-hover", new ButtonColors("#fff", "#ba50b6", "#ba50b6") },
				{ "dark-pink-normal", new ButtonColors("orchid", "#ca60c6", "#fff") },
				{ "dark-pink-disabled", new ButtonColors("#333", "#666", "#888") },
				{ "dark-pink-focused", new ButtonColors("#fff", "#ba50b6", "#ba50b6") },
				{ "dark-pink-hover", new ButtonColors("#fff", "#ba50b6", "#ba50b6") },
				{ "dark-pink-pressed", new ButtonColors("orchid", "#ca60c6", "#fff") },
				{ "light-purple-normal", new ButtonColors("mediumpurple", "#7350bb", "#fff") },
				{ "light-purple-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-purple-focused", new ButtonColors("#fff", "#7350bb", "#7350bb") },
				{ "light-purple-hover", new ButtonColors("#fff", "#7350bb", "#7350bb") },
				{ "light-purple-pressed", new ButtonColors("mediumpurple", "#7350bb", "#fff") },
				{ "dark-purple-normal", new ButtonColors("#b390fb", "#7350bb", "#fff") },
				{ "dark-purple-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-purple-focused", new ButtonColors("#fff", "#7350bb", "#7350bb") },
				{ "dark-purple-hover", new ButtonColors("#fff", "#7350bb", "#7350bb") },
				{ "dark-purple-pressed", new ButtonColors("#b390fb", "#7350bb", "#fff") },
				{ "light-red-normal", new ButtonColors("crimson", "#ac000c", "#fff") },
				{ "light-red-focused", new ButtonColors("#fff", "crimson", "crimson") },
				{ "light-red-hover", new ButtonColors("#fff", "crimson", "crimson") },
				{ "light-red-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-red-pressed", new ButtonColors("crimson", "#ac000c", "#fff") },
				{ "dark-red-normal", new ButtonColors("#ef0000", "#c00000", "#fff") },
				{ "dark-red-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-red-focused", new ButtonColors("#fff", "#ef0000", "#ef0000") },
				{ "dark-red-hover", new ButtonColors("#fff", "#ef0000", "#ef0000") },
				{ "dark-red-pressed", new ButtonColors("#ef0000", "#c00000", "#fff") },
				{ "light-silver-normal", new ButtonColors("#ccc", "#666", "#444") },
				{ "light-silver-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-silver-focused", new ButtonColors("#fff", "#666", "#444") },
				{ "light-silver-hover", new ButtonColors("#fff", "#666", "#444") },
				{ "light-silver-pressed", new ButtonColors("#ccc", "#666", "#444") },
				{ "dark-silver-normal", new ButtonColors("#ddd", "#666", "#222") },
				{ "dark-silver-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-silver-focused", new ButtonColors("#666", "#eee", "#fff") },
				{ "dark-silver-hover", new ButtonColors("#666", "#eee", "#fff") },
				{ "dark-silver-pressed", new ButtonColors("#ddd", "#666", "#222") },
				{ "light-white-normal", new ButtonColors("#fff", "#666", "#000") },
				{ "light-white-pressed", new ButtonColors("#fff", "#666", "#000") },
				{ "light-white-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-white-focused", new ButtonColors("#f4f4f4", "#666", "#000") },
				{ "light-white-hover", new ButtonColors("#f4f4f4", "#666", "#000") },
				{ "dark-white-normal", new ButtonColors("#fff", "#666", "#000") },
				{ "dark-white-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-white-focused", new ButtonColors("#ddd", "#666", "#000") },
				{ "dark-white-hover", new ButtonColors("#ddd", "#666", "#000") },
				{ "dark-white-pressed", new ButtonColors("#fff", "#666", "#000") },
				{ "light-yellow-normal", new ButtonColors("yellow", "#dfdf00", "#222") },
				{ "light-yellow-pressed", new ButtonColors("yellow", "#dfdf00", "#222") },
				{ "light-yellow-disabled", new ButtonColors("#ccc", "#bbb", "#999") },
				{ "light-yellow-focused", new ButtonColors("#880", "yellow", "yellow") },
				{ "light-yellow-hover", new ButtonColors("#880", "yellow", "yellow") },
				{ "dark-yellow-normal", new ButtonColors("yellow", "#dfdf00", "#222") },
				{ "dark-yellow-disabled", new ButtonColors("#333", "#444", "#888") },
				{ "dark-yellow-focused", new ButtonColors("#660", "#dfdf00", "#fff") },
				{ "dark-yellow-hover", new ButtonColors("#660", "yellow", "#fff") },
				{ "dark-yellow-pressed", new ButtonColors("yellow", "#dfdf00", "#222") }
			};

			// The finished dictionary goes back to GetColors, which keeps it in _colors; nothing
			// else writes to it.
			return colors;
		}
	}
}
