/*
 * Hides the tab control's inherited appearance entries that its own painting replaces (owner
 * draw, appearance, hot tracking, images, tab alignment, right to left, which IsMirrored replaces)
 * from the property grid.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	/// <summary>
	/// Designer for FlatTabControl
	/// Removes some properties from the property window
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatTabControlDesigner : ControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("Alignment");				// tabs always sit on top
			properties.Remove("Appearance");			// Always Flat
			properties.Remove("DrawMode");				// always painted by the control
			properties.Remove("HotTrack");				// Not supported
			properties.Remove("ImageList");				// tabs show text only
			properties.Remove("RightToLeft");			// use IsMirrored
			properties.Remove("RightToLeftLayout");		// use IsMirrored
			base.PreFilterProperties(properties);
		}
	}
}
