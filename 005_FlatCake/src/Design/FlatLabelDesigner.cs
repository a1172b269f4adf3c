/*
 * Hides the label's inherited colour, border, image and flat-style entries from the property grid:
 * it paints in the label colours of FlatOptions, draws its own Border and word-wraps its text.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	/// <summary>
	/// Designer for FlatLabel
	/// Removes some properties from the property window
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatLabelDesigner : ControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("AutoEllipsis");			// text word-wraps instead
			properties.Remove("BackColor");				// form color of the current mode
			properties.Remove("BackgroundImage");		// Not supported
			properties.Remove("BackgroundImageLayout");	// Not supported
			properties.Remove("BorderStyle");			// use Border
			properties.Remove("FlatStyle");				// Always Flat
			properties.Remove("Font");					// font comes from FlatOptions; use StaticFontSize
			properties.Remove("ForeColor");				// foreground color. Depends on state
			properties.Remove("Image");					// Not supported
			properties.Remove("ImageAlign");			// Not supported
			properties.Remove("ImageIndex");			// Not supported
			properties.Remove("ImageKey");				// Not supported
			properties.Remove("ImageList");				// Not supported
			properties.Remove("RightToLeft");			// Won't support right to left languages
			properties.Remove("UseCompatibleTextRendering");
			base.PreFilterProperties(properties);
		}
	}
}
