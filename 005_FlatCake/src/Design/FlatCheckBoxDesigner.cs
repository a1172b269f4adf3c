/*
 * Hides the check box's inherited appearance entries (colours, font, images, flat style, check
 * alignment) and the third state, which it doesn't draw, from the property grid; Checked and
 * StaticFontSize stay.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	/// <summary>
	/// Designer for FlatCheckBox
	/// Removes some properties from the property window
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatCheckBoxDesigner : ControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("Appearance");			// Always Flat
			properties.Remove("AutoEllipsis");			// Not supported
			properties.Remove("BackColor");				// form color of the current mode
			properties.Remove("BackgroundImage");		// Not supported
			properties.Remove("BackgroundImageLayout");	// Not supported
			properties.Remove("CheckAlign");			// the mark is always left of the text
			properties.Remove("CheckState");			// only checked or unchecked is drawn
			properties.Remove("FlatAppearance");		// Always the same appearance
			properties.Remove("FlatStyle");				// Always Flat
			properties.Remove("Font");					// use StaticFontSize; the font comes from FlatOptions
			properties.Remove("ForeColor");				// foreground color. Depends on state
			properties.Remove("Image");					// Not supported
			properties.Remove("ImageAlign");			// Not supported
			properties.Remove("ImageIndex");			// Not supported
			properties.Remove("ImageKey");				// Not supported
			properties.Remove("ImageList");				// Not supported
			properties.Remove("RightToLeft");			// Won't support right to left languages
			properties.Remove("TextImageRelation");		// No image, so no relation to the text
			properties.Remove("ThreeState");			// the indeterminate state isn't drawn
			properties.Remove("UseCompatibleTextRendering");
			properties.Remove("UseVisualStyleBackColor");
			base.PreFilterProperties(properties);
		}
	}
}
