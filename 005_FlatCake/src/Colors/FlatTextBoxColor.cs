/*
 * Supplies five text box colors (back, border, fore, placeholder and read-only) for the current
 * FlatOptions mode and color and a given paint state. On first use GetColors builds a string-keyed
 * table from InitializeColors and caches it in _colors. It then forms a key from mode, color and
 * state and returns the matching entry, or throws InvalidOperationException. Unlike the progress
 * bar lookup, it passes the state through untouched, because this table carries normal, disabled,
 * focused and hover entries for each mode and color pair.
 */
using System;
using System.Collections.Generic;

namespace FlatCake.Colors;

/// <summary>
/// Holds only the lazily built table, shared by every caller in the assembly. The key is rebuilt
/// from FlatOptions on each call, so a change of mode or accent color shows up on the next lookup
/// without touching the table.
/// </summary>
internal static class FlatTextBoxColor
{
	/// <summary>
	/// Stays null until the first successful GetColors call and is never replaced afterwards. Keys
	/// are mode-color-state strings such as "light-pink-hover". They are compared ordinally and
	/// case-sensitively by the default string comparer, so GetKey must produce exactly these
	/// spellings.
	/// </summary>
	private static Dictionary<string, TextBoxColors>? _colors;

	/// <summary>
	/// Resolves one entry for the current theme and the given state. Example: dark mode, color
	/// green, state Focused, if GetKey yields "dark-green-focused", returns back #333, border #5c5,
	/// and fore and placeholder #fff.
	/// </summary>
	public static TextBoxColors GetColors(PaintState state)
	{
		// Builds lazily: the 112 entries are created on the first request, and later calls go
		// straight to the lookup.
		if (_colors == null) {
			// If the initializer throws, for example because a key appears twice, _colors stays
			// null. Each later call then repeats the build and the same exception.
			_colors = InitializeColors();
		}

		// No state folding happens here. Hover has its own entries, but there are no pressed
		// entries, so a Pressed state finds a color only if GetKey maps it onto the normal,
		// disabled, focused or hover suffix; otherwise the lookup misses and the method throws.
		var key = FlatOptions.Options.Mode.GetKey(FlatOptions.Options.Color, state);
		// TryGetValue avoids a bare KeyNotFoundException so the method can raise its own exception
		// that names the key it built.
		if (_colors.TryGetValue(key, out var value)) {
			// A hit returns the stored entry unchanged. Every call with the same mode, color and
			// state yields the same entry from the cached table.
			return value;
		}

		// Reached when the key built from mode, color and state is absent, for example for a color
		// whose four entries per mode were not all added. The quoted key shows the exact spelling
		// the table is missing.
		throw new InvalidOperationException($"Unknown {nameof(TextBoxColors)} key '{key}'");
	}

	/// <summary>
	/// Builds 14 colors times two modes times four states, 112 entries in all. Lookup goes by key,
	/// so the order of entries does not matter; some light-brown, light-green and light-red entries
	/// sit apart from their groups without effect. Values mix '#' hex strings with color names and
	/// are passed as written to the TextBoxColors constructor. Adding a color needs all eight of
	/// its entries, or the missing combinations throw only when first requested.
	/// </summary>
	private static Dictionary<string, TextBoxColors> InitializeColors()
	{
		// Disabled entries are the same for every color: #eee, #ddd, #aaa, #aaa, #bbb in light
		// mode and #333, #666, #888, #888, #bbb in dark mode. Light normal uses back #f8f8f8 and
		// focused and hover use #fff, except light-black-hover, which keeps #f8f8f8. Dark normal
		// and hover use #444 and focused uses #333. Focused and hover set fore to #000 in light
		// mode and #fff in dark mode, except dark lime and dark yellow focused (their accent) and
		// dark-white-hover (#ccc). Placeholder equals fore except light silver and light white
		// hover (#999). A repeated key throws ArgumentException.
		return new Dictionary<string, TextBoxColors> {
			{ "light-black-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "#666",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "#999") },
			{ "light-black-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-black-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#0f990f",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-black-hover", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "#666",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "dark-black-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "#666",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "#999") },
			{ "dark-black-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-black-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "#fff",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-black-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "#fff",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "light-blue-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "#00a0dd",
				foreColor: "deepskyblue",
				placeholderColor: "deepskyblue",
				readOnlyColor: "#999") },
			{ "light-blue-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-blue-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#00a0dd",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-blue-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#00a0dd",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-brown-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "chocolate",
				foreColor: "chocolate",
				placeholderColor: "chocolate",
				readOnlyColor: "#999") },
			{ "light-brown-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "chocolate",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-brown-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "chocolate",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-green-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "darkgreen",
				foreColor: "darkgreen",
				placeholderColor: "darkgreen",
				readOnlyColor: "#999") },
			{ "dark-blue-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "deepskyblue",
				foreColor: "deepskyblue",
				placeholderColor: "deepskyblue",
				readOnlyColor: "#999") },
			{ "dark-blue-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-blue-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "deepskyblue",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-blue-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "deepskyblue",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-brown-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "#d0671c",
				foreColor: "chocolate",
				placeholderColor: "chocolate",
				readOnlyColor: "#999") },
			{ "dark-brown-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-brown-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "chocolate",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-brown-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "chocolate",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "light-brown-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-green-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-green-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "darkgreen",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-green-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "darkgreen",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "dark-green-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "#5c5",
				foreColor: "#5c5",
				placeholderColor: "#5c5",
				readOnlyColor: "#999") },
			{ "dark-green-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-green-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "#5c5",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-green-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "#5c5",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "light-lime-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "#00c000",
				foreColor: "#00c000",
				placeholderColor: "#00c000",
				readOnlyColor: "#999") },
			{ "light-lime-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-lime-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#00c000",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-lime-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#00c000",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "dark-lime-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "lime",
				foreColor: "lime",
				placeholderColor: "lime",
				readOnlyColor: "#999") },
			{ "dark-lime-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-lime-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "lime",
				foreColor: "lime",
				placeholderColor: "lime",
				readOnlyColor: "000") },
			{ "dark-lime-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "lime",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "light-magenta-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "#e00080",
				foreColor: "deeppink",
				placeholderColor: "deeppink",
				readOnlyColor: "#999") },
			{ "light-magenta-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-magenta-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#e00080",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-magenta-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#e00080",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "dark-magenta-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "deeppink",
				foreColor: "deeppink",
				placeholderColor: "deeppink",
				readOnlyColor: "#999") },
			{ "dark-magenta-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-magenta-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "deeppink",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-magenta-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "deeppink",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "light-teal-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "teal",
				foreColor: "teal",
				placeholderColor: "teal",
				readOnlyColor: "#999") },
			{ "light-teal-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-teal-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "teal",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-teal-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "teal",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "dark-teal-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "#007070",
				foreColor: "#20a0a0",
				placeholderColor: "#20a0a0",
				readOnlyColor: "#999") },
			{ "dark-teal-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-teal-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "#007070",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-teal-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "#007070",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "light-orange-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "#ff9c10",
				foreColor: "darkorange",
				placeholderColor: "darkorange",
				readOnlyColor: "#999") },
			{ "light-orange-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-orange-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "darkorange",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-orange-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "darkorange",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "dark-orange-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "darkorange",
				foreColor: "darkorange",
				placeholderColor: "darkorange",
				readOnlyColor: "#999") },
			{ "dark-orange-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-orange-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "darkorange",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-orange-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "darkorange",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "light-pink-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "#ca60c6",
				foreColor: "orchid",
				placeholderColor: "orchid",
				readOnlyColor: "#999") },
			{ "light-pink-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-pink-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#ba50b6",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-pink-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#ba50b6",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "dark-pink-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "orchid",
				foreColor: "orchid",
				placeholderColor: "orchid",
				readOnlyColor: "#999") },
			{ "dark-pink-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-pink-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "orchid",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-pink-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "orchid",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "light-purple-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "#7350bb",
				foreColor: "mediumpurple",
				placeholderColor: "mediumpurple",
				readOnlyColor: "#999") },
			{ "light-purple-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-purple-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#7350bb",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-purple-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#7350bb",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "dark-purple-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "#b390fb",
				foreColor: "#b390fb",
				placeholderColor: "#b390fb",
				readOnlyColor: "#999") },
			{ "dark-purple-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-purple-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "#b390fb",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-purple-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "#b390fb",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "light-red-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "#ac000c",
				foreColor: "crimson",
				placeholderColor: "crimson",
				readOnlyColor: "#999") },
			{ "light-red-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "crimson",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-red-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "crimson",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-red-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "dark-red-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "red",
				foreColor: "red",
				placeholderColor: "red",
				readOnlyColor: "#999") },
			{ "dark-red-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-red-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "red",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-red-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "red",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "light-silver-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "#333",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "#999") },
			{ "light-silver-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-silver-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#333",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-silver-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#333",
				foreColor: "#000",
				placeholderColor: "#999",
				readOnlyColor: "000") },
			{ "dark-silver-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "#ccc",
				foreColor: "#ddd",
				placeholderColor: "#ddd",
				readOnlyColor: "#999") },
			{ "dark-silver-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-silver-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-silver-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "#ccc",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "light-white-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "#333",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "#999") },
			{ "light-white-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-white-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#333",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-white-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#333",
				foreColor: "#000",
				placeholderColor: "#999",
				readOnlyColor: "000") },
			{ "dark-white-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "#fff",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "#999") },
			{ "dark-white-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-white-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") },
			{ "dark-white-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "#ccc",
				foreColor: "#ccc",
				placeholderColor: "#ccc",
				readOnlyColor: "000") },
			{ "light-yellow-normal", new TextBoxColors(
				backColor: "#f8f8f8",
				borderColor: "#bebe00",
				foreColor: "#bebe00",
				placeholderColor: "#bebe00",
				readOnlyColor: "#999") },
			{ "light-yellow-disabled", new TextBoxColors(
				backColor: "#eee",
				borderColor: "#ddd",
				foreColor: "#aaa",
				placeholderColor: "#aaa",
				readOnlyColor: "#bbb") },
			{ "light-yellow-focused", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#bebe00",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "light-yellow-hover", new TextBoxColors(
				backColor: "#fff",
				borderColor: "#bebe00",
				foreColor: "#000",
				placeholderColor: "#000",
				readOnlyColor: "000") },
			{ "dark-yellow-normal", new TextBoxColors(
				backColor: "#444",
				borderColor: "yellow",
				foreColor: "yellow",
				placeholderColor: "yellow",
				readOnlyColor: "#999") },
			{ "dark-yellow-disabled", new TextBoxColors(
				backColor: "#333",
				borderColor: "#666",
				foreColor: "#888",
				placeholderColor: "#888",
				readOnlyColor: "#bbb") },
			{ "dark-yellow-focused", new TextBoxColors(
				backColor: "#333",
				borderColor: "yellow",
				foreColor: "yellow",
				placeholderColor: "yellow",
				readOnlyColor: "000") },
			{ "dark-yellow-hover", new TextBoxColors(
				backColor: "#444",
				borderColor: "yellow",
				foreColor: "#fff",
				placeholderColor: "#fff",
				readOnlyColor: "000") }
		};
	}
}
