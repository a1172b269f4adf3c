/*
 * Hides the icon's inherited colour, font and background entries from the property grid: the
 * colours follow FlatOptions and the glyph font follows IconSize and FontBold.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	/// <summary>
	/// Designer for FlatIcon
	/// Removes some properties from the property window
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatIconDesigner : ControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("BackColor");				// form color of the current mode
			properties.Remove("BackgroundImage");		// Not supported
			properties.Remove("BackgroundImageLayout");	// Not supported
			properties.Remove("Font");					// glyph font follows IconSize and FontBold
			properties.Remove("ForeColor");				// label color of the current mode
			properties.Remove("RightToLeft");			// Not supported
			base.PreFilterProperties(properties);
		}
	}
}
