/*
 * Hides the spinner's inherited colour, font, background and text entries from the property grid:
 * it draws only its ring, in the colours of FlatOptions.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	/// <summary>
	/// Designer for FlatProgressSpinner
	/// Removes some properties from the property window
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatProgressSpinnerDesigner : ControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("BackColor");				// background color. Depends on state and mode
			properties.Remove("BackgroundImage");		// Not supported
			properties.Remove("BackgroundImageLayout");	// Not supported
			properties.Remove("Font");					// no text is drawn
			properties.Remove("ForeColor");				// foreground color. Depends on state
			properties.Remove("RightToLeft");			// Not supported
			properties.Remove("Text");					// no text is drawn
			base.PreFilterProperties(properties);
		}
	}
}
