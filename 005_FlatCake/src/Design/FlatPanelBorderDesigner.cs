/*
 * Lets controls be dropped onto the border panel at design time, and hides Padding from the
 * property grid, because BorderWidth sets it.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	/// <summary>
	/// Designer for FlatBorderPanel
	/// Removes some properties from the property window
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatPanelBorderDesigner : ParentControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("Padding");				// always BorderWidth on every side
			base.PreFilterProperties(properties);
		}
	}
}
