/*
 * Strips the balloon, colour, font, owner-draw, icon and title entries from the tooltip's property
 * grid by name, then runs the base designer.
 */
namespace FlatCake.Design
{
	using System.Collections;
	using Microsoft.DotNet.DesignTools.Designers;

	/// <summary>
	/// Designer for FlatToolTip
	/// Removes some properties from the property window
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Use expression body for method", Justification = "Why?")]
	internal class FlatToolTipDesigner : ComponentDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("IsBalloon");
			properties.Remove("BackColor");
			properties.Remove("Font");
			properties.Remove("ForeColor");
			// Keeping OwnerDraw out of the grid means the value the tooltip sets for itself can't
			// be changed there.
			properties.Remove("OwnerDraw");
			properties.Remove("ToolTipIcon");
			properties.Remove("ToolTipTitle");

			base.PreFilterProperties(properties);
		}

	}
}
