/*
 * Hides the combo box's inherited colour, font and background entries, which it paints from the
 * FlatOptions palette and text font, from the property grid.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	/// <summary>
	/// Designer for FlatComboBox
	/// Removes some properties from the property window
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatComboBoxDesigner : ControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("BackColor");				// Always transparent
			properties.Remove("BackgroundImage");		// Not supported
			properties.Remove("BackgroundImageLayout");	// Not supported
			properties.Remove("Font");					// font comes from FlatOptions
			properties.Remove("ForeColor");				// foreground color. Depends on state
			properties.Remove("RightToLeft");			// Won't support right to left languages
			base.PreFilterProperties(properties);
		}
	}
}
