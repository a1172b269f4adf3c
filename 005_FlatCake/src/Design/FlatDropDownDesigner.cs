/*
 * Hides the drop-down's entries that its constructor fixes (drop-down-list style, owner draw, flat
 * style) and the colours and font that come from FlatOptions from the property grid.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	/// <summary>
	/// Designer for FlatDropDown
	/// Removes some properties from the property window
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatDropDownDesigner : ControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("BackColor");				// background color. Depends on state and mode
			properties.Remove("DrawMode");				// Always OwnerDrawFixed
			properties.Remove("DropDownStyle");			// Always DropDownList
			properties.Remove("FlatStyle");				// Always Flat
			properties.Remove("Font");					// font comes from FlatOptions
			properties.Remove("ForeColor");				// foreground color. Depends on state
			properties.Remove("RightToLeft");			// Won't support right to left languages
			base.PreFilterProperties(properties);
		}
	}
}
