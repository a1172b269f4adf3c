/*
 * Keeps a two-way map between the FlatCakeColor enum and the colours defined in FlatCakeColors.
 * The static constructor fills the forward dictionary and derives the reverse one from it, so both
 * hold the same pairs.
 */
namespace FlatCake.Colors
{
	using System.Collections.Generic;
	using System.Drawing;

	/// <summary>
	/// FlatCake color dictionary
	/// </summary>
	public static class FlatCakeColorDictionary
	{
		/// <summary>
		/// Dictionary linking FlatCake colors to system drawing colors
		/// </summary>
		private static readonly Dictionary<FlatCakeColor, Color> flatToColor;

		/// <summary>
		/// Dictionary linking system drawing colors to FlatCake colors
		/// </summary>
		private static readonly Dictionary<Color, FlatCakeColor> colorToFlat;

		/// <summary>
		/// Initializes static members of the class.
		/// Create initial flat color to colors dictionary
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
		static FlatCakeColorDictionary()
		{
			// A new enum value must be added here, or GetColor throws for it.
			flatToColor = new Dictionary<FlatCakeColor, Color>
			{
				// FlatCake.FlatCakeColors value and corresponding color
				{ FlatCakeColor.Black, FlatCakeColors.Black },
				{ FlatCakeColor.Blue, FlatCakeColors.Blue },
				{ FlatCakeColor.Brown, FlatCakeColors.Brown },
				{ FlatCakeColor.Green,  FlatCakeColors.Green },
				{ FlatCakeColor.Lime, FlatCakeColors.Lime },
				{ FlatCakeColor.Magenta, FlatCakeColors.Magenta },
				{ FlatCakeColor.Orange, FlatCakeColors.Orange },
				{ FlatCakeColor.Pink, FlatCakeColors.Pink },
				{ FlatCakeColor.Purple, FlatCakeColors.Purple },
				{ FlatCakeColor.Red, FlatCakeColors.Red },
				{ FlatCakeColor.Silver, FlatCakeColors.Silver },
				{ FlatCakeColor.Teal, FlatCakeColors.Teal },
				{ FlatCakeColor.White, FlatCakeColors.White },
				{ FlatCakeColor.Yellow, FlatCakeColors.Yellow }
			};

			// The reverse map is built from the forward one, so the two cannot drift apart.
			colorToFlat = new Dictionary<Color, FlatCakeColor>();

			foreach (KeyValuePair<FlatCakeColor, Color> hue in flatToColor)
			{
				// If two enum values shared one Color, Add would throw and the type would fail to
				// initialise.
				colorToFlat.Add(hue.Value, hue.Key);
			}
		}

		/// <summary>
		/// Return the color given a flat cake color
		/// </summary>
		/// <param name="color">FlatCake color</param>
		/// <returns>Hue representation of FlatCake hue</returns>
		public static Color GetColor(FlatCakeColor color)
		{
			// The indexer throws KeyNotFoundException for an enum value not in the table.
			return flatToColor[color];
		}

		/// <summary>
		/// Return a FlatCake hue given a system color.
		/// If the color isn't found, the value will be FlatColor.Black
		/// </summary>
		/// <param name="color">System color</param>
		/// <returns>FlatCake hue for system color.</returns>
		public static FlatCakeColor GetFlatCakeColor(Color color)
		{
			// Matching uses Color equality, which compares name and known-colour state as well as
			// ARGB, so a colour with the same values made another way may not match.
			if (colorToFlat.TryGetValue(color, out FlatCakeColor flatColor))
			{
				return flatColor;
			}

			// A miss returns Black, so callers can't tell a miss from a real match on the Black
			// colour.
			return FlatCakeColor.Black;
		}
	}
}
