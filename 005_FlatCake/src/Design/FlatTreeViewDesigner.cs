/*
 * Hides the tree view's colour, background image, border, font and right-to-left entries from the
 * property grid at design time, then hands the smaller dictionary to the base designer.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	/// <summary>
	/// Designer for FlatTreeView
	/// Removes some properties from the property window
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatTreeViewDesigner : ControlDesigner
	{
		/// <summary>
		/// Removal is by exact property name; a name that doesn't match leaves the dictionary as it
		/// was without error, so a misspelt entry simply stays visible.
		/// </summary>
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("BackColor");				// background color of the control. Always transparent
			properties.Remove("BackgroundImage");		// image displayed in the background of the control. Not supported
			properties.Remove("BackgroundImageLayout");	// Image layout for the background. Not supported
			properties.Remove("UseVisualStyleBackColor");
			properties.Remove("BorderStyle");			// Always set to none
			properties.Remove("Font");					// font of the text. Not supported
			properties.Remove("ForeColor");				// foreground color. Depends on state
			properties.Remove("RightToLeft");			// Won't support right to left languages
			base.PreFilterProperties(properties);
		}
	}
}
