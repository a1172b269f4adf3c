/*
 * Looks up the four colors of a toggle switch for the current theme mode, accent color and paint
 * state in a fixed table of CSS color strings. GetColors builds the table on first use and reduces
 * the state to Normal or Disabled. It then builds a key from FlatOptions and looks it up, and a
 * combination with no entry throws. The argument order of each ToggleColors entry decides which
 * part of the switch each color paints.
 */
using static FlatCake.Colors.ColorExtensions;

namespace FlatCake.Colors;
internal static class FlatToggleColor
{
    /// <summary>
    /// Built on the first GetColors call and reused for every call after it; null until then.
    /// </summary>
    private static Dictionary<string, ToggleColors>? _colors;
    public static ToggleColors GetColors(PaintState state)
    {
        _colors ??= InitializeColors();

        // The table only has normal and disabled entries, so every other state is mapped to Normal
        // and paints exactly like it.
        if (state != PaintState.Disabled)
            state = PaintState.Normal;

        // Table keys have the shape mode-color-state in lowercase, for example dark-teal-normal,
        // so a lookup only hits when GetKey yields that form for the options in effect.
        var key = ColorExtensions.GetKey(FlatOptions.Options.Mode, FlatOptions.Options.Color, state);

        if (_colors.TryGetValue(key, out var colors))
            return colors;

        // There is no fallback: a mode or color missing from the table raises an exception that
        // names the key.
        throw new InvalidOperationException($"Unknown colors key '{key}'");
    }

    /// <summary>
    /// Arguments are fillOff, thumbOff, fillOn, thumbOn, in that order. So in light-black-normal
    /// the track is #ccc with a #999 thumb when off, and #0fdf0f with a #999 thumb when on.
    /// Disabled entries use one grey for all four slots, so on and off look alike. Both modes list
    /// the same fourteen colors. The collection initializer adds each pair through Add, so a
    /// repeated key throws when the table is first built.
    /// </summary>
    private static Dictionary<string, ToggleColors> InitializeColors() => new()
    {
        { "light-black-normal", new ToggleColors("#ccc", "#999", "#0fdf0f" , "#999") },
        { "light-black-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc") },
        { "dark-black-normal", new ToggleColors("#999", "#eee", "#0fdf0f", "#eee") },
        { "dark-black-disabled", new ToggleColors("#555", "#555", "#555", "#555") },

        { "light-magenta-normal", new ToggleColors("#ccc", "#999", "deeppink", "#999") },
        { "light-magenta-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc" )},
        { "light-blue-normal", new ToggleColors("#ccc", "#999", "deepskyblue", "#999" )},
        { "light-blue-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc") },
        { "light-brown-normal", new ToggleColors("#ccc", "#999", "chocolate", "#999" )},
        { "light-brown-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc") },
        { "light-green-normal", new ToggleColors("#ccc", "#999", "forestgreen", "#999" )},
        { "light-green-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc") },
        { "light-lime-normal", new ToggleColors("#ccc", "#999", "#0fdf0f", "#999" )},
        { "light-lime-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc") },
        { "light-orange-normal", new ToggleColors("#ccc", "#999", "darkorange", "#999" )},
        { "light-orange-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc") },
        { "light-pink-normal", new ToggleColors("#ccc", "#999", "orchid", "#999" )},
        { "light-pink-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc") },
        { "light-purple-normal", new ToggleColors("#ccc", "#999", "mediumpurple", "#999" )},
        { "light-purple-disabled", new ToggleColors( "#ccc", "#ccc", "#ccc", "#ccc") },
        { "light-red-normal", new ToggleColors("#ccc", "#999", "crimson", "#999" )},
        { "light-red-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc") },
        { "light-silver-normal", new ToggleColors("#ccc", "#bbb", "#888", "#bbb" )},
        { "light-silver-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc") },
        { "light-teal-normal", new ToggleColors("#ccc", "#999", "teal", "#999" )},
        { "light-teal-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc") },
        { "light-white-normal", new ToggleColors("#ccc", "#000", "#666", "#000" )},
        { "light-white-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc") },
        { "light-yellow-normal", new ToggleColors("#ccc", "#999", "#efef00", "#999" )},
        { "light-yellow-disabled", new ToggleColors("#ccc", "#ccc", "#ccc", "#ccc") },

        { "dark-blue-normal", new ToggleColors("#999", "#eee", "deepskyblue", "#eee" )},
        { "dark-blue-disabled", new ToggleColors("#555", "#555", "#555", "#555")  },
        { "dark-brown-normal", new ToggleColors("#999", "#eee", "chocolate", "#eee" )},
        { "dark-brown-disabled", new ToggleColors("#555", "#555", "#555", "#555")  },
        { "dark-green-normal", new ToggleColors("#999", "#eee", "#5c5", "#eee" )},
        { "dark-green-disabled", new ToggleColors("#555", "#555", "#555", "#555")  },
        { "dark-lime-normal", new ToggleColors("#999", "#eee", "lime", "#eee" )},
        { "dark-lime-disabled", new ToggleColors("#555", "#555", "#555", "#555")  },
        { "dark-magenta-normal", new ToggleColors("#999", "#eee", "deeppink", "#eee" )},
        { "dark-magenta-disabled", new ToggleColors("#555", "#555", "#555", "#555")  },
        { "dark-pink-normal", new ToggleColors("#999", "#eee", "orchid", "#eee" )},
        { "dark-pink-disabled", new ToggleColors("#555", "#555", "#555", "#555")  },
        { "dark-orange-normal", new ToggleColors("#999", "#eee", "orange", "#eee" )},
        { "dark-orange-disabled", new ToggleColors("#555", "#555", "#555", "#555")  },
        { "dark-purple-normal", new ToggleColors("#999", "#eee", "#b390fb", "#eee" )},
        { "dark-purple-disabled", new ToggleColors("#555", "#555", "#555", "#555")  },
        { "dark-red-normal", new ToggleColors("#999", "#eee", "red", "#eee" )},
        { "dark-red-disabled", new ToggleColors("#555", "#555" ,"#555", "#555") },
        { "dark-teal-normal", new ToggleColors("#999", "#eee", "teal", "#eee" )},
        { "dark-teal-disabled", new ToggleColors("#555", "#555", "#555", "#555")  },
        { "dark-silver-normal", new ToggleColors("#555", "#eee", "silver", "#eee" )},
        { "dark-silver-disabled", new ToggleColors("#555", "#555", "#555", "#555")  },
        { "dark-white-disabled", new ToggleColors("#555", "#555", "#555", "#555")  },
        { "dark-white-normal", new ToggleColors("#999", "#eee", "#0fdf0f", "#eee" )},
        { "dark-yellow-normal", new ToggleColors("#999", "#eee", "yellow", "#eee" )},
        { "dark-yellow-disabled", new ToggleColors("#555", "#555", "#555", "#555")  },
    };
}
