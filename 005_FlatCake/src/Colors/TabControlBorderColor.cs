/*
 * Maps the current theme mode, accent color and paint state to the two colors a tab control uses:
 * a border color and a selected color. GetColors builds the key from FlatOptions, looks it up in a
 * table of CSS color strings and throws when no entry matches. Unlike the toggle lookup, the state
 * is passed through unchanged. Only states whose key appears in the table resolve.
 */
using static FlatCake.Colors.ColorExtensions;

namespace FlatCake.Colors;
internal static class TabControlBorderColor
{
    /// <summary>
    /// Holds the table built by the most recent GetColors call.
    /// </summary>
    private static Dictionary<string, TabControlBorderColors>? _colors;

    public static TabControlBorderColors GetColors(PaintState state)
    {
        // This runs on every call, not only the first. Each lookup builds a fresh table of 56
        // entries and parses every color string again before searching it.
        _colors = InitializeColors();

        // The key has the shape mode-color-state, as in light-blue-normal. The table only has
        // normal and disabled keys, so any state that GetKey renders differently reaches the throw
        // below.
        var key = ColorExtensions.GetKey(FlatOptions.Options.Mode, FlatOptions.Options.Color, state);

        if (_colors.TryGetValue(key, out var colors))
            return colors;

        throw new InvalidOperationException($"Unknown {nameof(CheckBoxColors)} key '{key}'");
    }

    /// <summary>
    /// Arguments are border, then selected: light-blue-normal gives a #b0d0e6 border and a
    /// deepskyblue selected color. Disabled entries repeat one grey for both, #666 in dark mode and
    /// #bbb in light mode, so the selected color matches the border. Both modes carry the same
    /// fourteen colors, and a repeated key would throw when Add runs during initialization.
    /// </summary>
    private static Dictionary<string, TabControlBorderColors> InitializeColors() => new()
    {
        {  "dark-black-disabled", new TabControlBorderColors("#666", "#666") },
        {  "dark-black-normal", new TabControlBorderColors("#ccc", "#000") },
        { "dark-blue-disabled", new TabControlBorderColors("#666", "#666") },
        { "dark-blue-normal", new TabControlBorderColors("#fff", "deepskyblue") },
        { "dark-brown-disabled", new TabControlBorderColors("#666", "#666" ) },
        { "dark-brown-normal", new TabControlBorderColors("#fff", "chocolate") },
        { "dark-green-disabled", new TabControlBorderColors("#666", "#666") },
        {  "dark-green-normal", new TabControlBorderColors("#fff", "#5c5") },
        { "dark-lime-disabled", new TabControlBorderColors("#666", "#666") },
        {  "dark-lime-normal", new TabControlBorderColors("#fff", "lime") },
        { "dark-magenta-disabled", new TabControlBorderColors("#666", "#666") },
        {  "dark-magenta-normal", new TabControlBorderColors("#fff", "deeppink") },
        {  "dark-orange-disabled", new TabControlBorderColors("#666", "#666") },
        { "dark-orange-normal", new TabControlBorderColors("#fff", "darkorange") },
        {  "dark-pink-disabled", new TabControlBorderColors("#666", "#666" ) },
        { "dark-pink-normal", new TabControlBorderColors("#fff", "orchid" ) },
        { "dark-purple-disabled", new TabControlBorderColors("#666", "#666") },
        { "dark-purple-normal", new TabControlBorderColors("#fff", "mediumpurple") },
        { "dark-red-disabled", new TabControlBorderColors("#666", "#666" ) },
        { "dark-red-normal", new TabControlBorderColors("#fff", "red" ) },
        { "dark-silver-disabled", new TabControlBorderColors("#666", "#666" ) },
        { "dark-silver-normal", new TabControlBorderColors("#fff", "silver") },
        { "dark-teal-disabled", new TabControlBorderColors("#666", "#666" ) },
        { "dark-teal-normal", new TabControlBorderColors("#fff", "#20a0a0") },
        { "dark-white-disabled", new TabControlBorderColors("#666", "#666" ) },
        { "dark-white-normal", new TabControlBorderColors("#aaa", "#eee") },
        { "dark-yellow-disabled", new TabControlBorderColors("#666", "#666") },
        { "dark-yellow-normal", new TabControlBorderColors("#fff", "yellow") },

        { "light-black-disabled", new TabControlBorderColors("#bbb", "#bbb") },
        { "light-black-normal", new TabControlBorderColors("#ccc", "#333") },
        { "light-blue-disabled", new TabControlBorderColors("#bbb", "#bbb" ) },
        { "light-blue-normal", new TabControlBorderColors( "#b0d0e6", "deepskyblue" ) },
        { "light-brown-disabled", new TabControlBorderColors("#bbb", "#bbb") },
        { "light-brown-normal", new TabControlBorderColors("#ccc", "chocolate") },
        { "light-green-disabled", new TabControlBorderColors("#bbb", "#bbb" ) },
        { "light-green-normal", new TabControlBorderColors("#ccc", "forestgreen") },
        { "light-lime-disabled", new TabControlBorderColors("#bbb", "#bbb") },
        { "light-lime-normal", new TabControlBorderColors("#ccc", "#00c000" ) },
        { "light-magenta-disabled", new TabControlBorderColors("#bbb", "#bbb" ) },
        { "light-magenta-normal", new TabControlBorderColors("#ccc", "deeppink") },
        { "light-orange-disabled", new TabControlBorderColors("#bbb", "#bbb") },
        { "light-orange-normal", new TabControlBorderColors("#ccc", "darkorange") },
        { "light-pink-disabled", new TabControlBorderColors("#bbb", "#bbb" ) },
        {  "light-pink-normal", new TabControlBorderColors("#ccc", "orchid") },
        { "light-purple-disabled", new TabControlBorderColors("#bbb", "#bbb" ) },
        { "light-purple-normal", new TabControlBorderColors("#ccc", "mediumpurple" ) },
        { "light-red-disabled", new TabControlBorderColors("#bbb", "#bbb" ) },
        { "light-red-normal", new TabControlBorderColors("#ccc", "crimson" ) },
        { "light-silver-disabled", new TabControlBorderColors("#bbb", "#bbb") },
        { "light-silver-normal", new TabControlBorderColors("#ccc", "#666" ) },
        { "light-teal-disabled", new TabControlBorderColors("#bbb", "#bbb") },
        { "light-teal-normal", new TabControlBorderColors("#ccc", "teal") },
        { "light-white-disabled", new TabControlBorderColors("#bbb", "#bbb") },
        { "light-white-normal", new TabControlBorderColors("#ccc", "#999") },
        { "light-yellow-disabled", new TabControlBorderColors("#bbb", "#bbb" ) },
        { "light-yellow-normal", new TabControlBorderColors("#ccc", "#dfdf10") },
    };
}
