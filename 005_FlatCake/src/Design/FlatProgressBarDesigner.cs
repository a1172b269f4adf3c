/*
 * Hides the progress bar's inherited colour, font, background and text entries from the property
 * grid: it paints from FlatOptions and shows the percentage, not Text.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	/// <summary>
	/// Designer for FlatProgressBar
	/// Removes some properties from the property window
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatProgressBarDesigner : ControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("BackColor");				// background color. Depends on state and mode
			properties.Remove("BackgroundImage");		// Not supported
			properties.Remove("BackgroundImageLayout");	// Not supported
			properties.Remove("Font");					// font comes from FlatOptions
			properties.Remove("ForeColor");				// foreground color. Depends on state
			properties.Remove("RightToLeft");			// Not supported
			properties.Remove("Text");					// the percentage is shown instead
			base.PreFilterProperties(properties);
		}
	}
}
