/*
 * Builds the string keys for the button colour table by joining a mode prefix, a colour name and a
 * state suffix.
 */
using System;

namespace FlatCake.Colors
{
	/// <summary>
	/// Color key methods.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Minor Code Smell", "S1133:Deprecated code should be removed", Justification = "Why This can happen")]
	internal static class ColorExtensions
	{
		/// <summary>
		/// Construct a color dictionary key
		/// </summary>
		/// <param name="mode">Color mode</param>
		/// <param name="color">Cake color</param>
		/// <param name="state">Paint state</param>
		/// <returns>Color key</returns>
		internal static string GetKey(this FlatMode mode, FlatCakeColor color, PaintState state)
		{
			// Dark, Blue and Hover give "dark-" + "blue" + "-hover", that is "dark-blue-hover";
			// the dashes come from the prefix and suffix, so the colour part carries none.
			return string.Concat(mode.GetKey().ToString(), color.GetKey().ToString(), state.GetKey().ToString());
		}

		/// <summary>
		/// Get the string representation of the color mode enum
		/// </summary>
		/// <param name="mode">Color mode</param>
		/// <returns>String representation of mode</returns>
		internal static ReadOnlySpan<char> GetKey(this FlatMode mode)
		{
			// Every mode other than Dark maps to "light-".
			return mode == FlatMode.Dark ? "dark-" : "light-";
		}

		/// <summary>
		/// Get the string representation of the color enum
		/// </summary>
		/// <param name="color">Flat color</param>
		/// <returns>String representation of color</returns>
		internal static ReadOnlySpan<char> GetKey(this FlatCakeColor color)
		{
			// An enum value without an arm here throws ArgumentException, so a new colour needs an
			// arm here as well as new table entries.
			return color switch
			{
				FlatCakeColor.Black => "black",
				FlatCakeColor.Blue => "blue",
				FlatCakeColor.Brown => "brown",
				FlatCakeColor.Green => "green",
				FlatCakeColor.Lime => "lime",
				FlatCakeColor.Magenta => "magenta",
				FlatCakeColor.Orange => "orange",
				FlatCakeColor.Pink => "pink",
				FlatCakeColor.Purple => "purple",
				FlatCakeColor.Red => "red",
				FlatCakeColor.Silver => "silver",
				FlatCakeColor.Teal => "teal",
				FlatCakeColor.White => "white",
				FlatCakeColor.Yellow => "yellow",
				_ => throw new ArgumentException("Unrecognized style", nameof(color))
			};
		}

		/// <summary>
		/// Get the string representation of the paint state enum
		/// </summary>
		/// <param name="state">Paint state</param>
		/// <returns>String representation of state</returns>
		internal static ReadOnlySpan<char> GetKey(this PaintState state)
		{
			// Same rule for states: an unlisted state throws before any table lookup is tried.
			return state switch
			{
				PaintState.Normal => "-normal",
				PaintState.Disabled => "-disabled",
				PaintState.Focused => "-focused",
				PaintState.Hover => "-hover",
				PaintState.Pressed => "-pressed",
				_ => throw new ArgumentException("Unrecognized state", nameof(state))
			};
		}
	}
}
