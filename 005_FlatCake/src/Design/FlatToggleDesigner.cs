/*
 * Hides the toggle's inherited properties that the existing comments mark as fixed or not
 * supported from the designer's property grid, so they can't be set at design time.
 * PreFilterProperties strips each entry by name from the dictionary it receives. It then lets the
 * base designer work on what remains.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatToggleDesigner : ControlDesigner
	{
		/// <remarks>
		/// This override removes all properties from the designer properties window
		/// which make no sense because of the Flat and Persistent appearance.
		/// </remarks>
		/// <seealso href="https://msdn.microsoft.com/en-us/library/system.componentmodel.design.componentdesigner.prefilterproperties.aspx"/>
		/// <seealso cref="FlatToggle"/>
		protected override void PreFilterProperties(IDictionary properties)
		{
			// IDictionary.Remove leaves the dictionary unchanged when the key is absent, so a name
			// the control doesn't expose neither fails nor throws.
			properties.Remove("AllowDrop");				// allow drop drag-n-drop operations. AllowDrop doesn't make sense
			properties.Remove("Appearance");			// get or set the appearance of the control. Always Flat
			properties.Remove("AutoEllipsis");			// show ellipsis (...) when the control is too small for its text. Not supported
			properties.Remove("BackColor");				// background color of the control. Always transparent
			properties.Remove("BackgroundImage");		// image displayed in the background of the control. Not supported
			properties.Remove("BackgroundImageLayout");	// Image layout for the background. Not supported
			// CheckAlign and CheckState are removed, but Checked is not in this list, so the
			// checked value stays editable in the grid.
			properties.Remove("CheckAlign");
			properties.Remove("CheckState");
			properties.Remove("FlatAppearance");		// Always the same appearance
			properties.Remove("FlatStyle");				// Always Flat
			properties.Remove("Font");					// font of the text. Not supported
			properties.Remove("ForeColor");				// foreground color. Depends on state
			properties.Remove("Image");					// Image displayed on the Flat Button control. Not supported
			properties.Remove("ImageAlign");			// alignment of the image on the Flat Button control. Not supported
			properties.Remove("ImageIndex");			// ImageList index value of the image displayed on the Flat Button control. Not supported
			properties.Remove("ImageKey");				// key to accessing the image in the ImageList. Not supported
			properties.Remove("ImageList");				// ImageList holding the images. Not supported
			properties.Remove("ImeMode");				// Always off
			properties.Remove("Padding");
			properties.Remove("RightToLeft");			// Won't support right to left languages
			properties.Remove("TextImageRelation");		// alignment of the image on the Flat Button with respect to the text.
			properties.Remove("ThreeState");			// new three state behavior
			properties.Remove("UseCompatibleTextRendering");	// use the compatible text
			properties.Remove("UseVisualStyleBackColor");
			// The base call comes after the removals, so the base designer only sees the entries
			// left in the dictionary.
			base.PreFilterProperties(properties);
		}
	}
}
