/*
 * Hides the flat button's inherited colour, font, image and flat-style entries, which the button
 * paints itself from the FlatOptions palette and fonts, from the property grid; its icon and padding
 * entries stay.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	/// <summary>
	/// Designer for FlatButton
	/// Removes some properties from the property window
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatButtonDesigner : ControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("AllowDrop");				// drag-n-drop makes no sense on a button
			properties.Remove("AutoEllipsis");			// Not supported
			properties.Remove("BackColor");				// background color. Depends on state and mode
			properties.Remove("BackgroundImage");		// Not supported
			properties.Remove("BackgroundImageLayout");	// Not supported
			properties.Remove("FlatAppearance");		// Always the same appearance
			properties.Remove("FlatStyle");				// Always Flat
			properties.Remove("Font");					// font comes from FlatOptions
			properties.Remove("ForeColor");				// foreground color. Depends on state
			properties.Remove("Image");					// Not supported
			properties.Remove("ImageAlign");			// Not supported
			properties.Remove("ImageIndex");			// Not supported
			properties.Remove("ImageKey");				// Not supported
			properties.Remove("ImageList");				// Not supported
			properties.Remove("RightToLeft");			// Won't support right to left languages
			properties.Remove("TextImageRelation");		// No image, so no relation to the text
			properties.Remove("UseCompatibleTextRendering");
			properties.Remove("UseVisualStyleBackColor");
			base.PreFilterProperties(properties);
		}
	}
}
