using CalnoVia.Utility;
using System;

namespace GedSite;

/// <summary>
/// Flags for child list format.
/// </summary>
[Flags]
public enum ChildListFormat
{
	/// <summary>
	/// Output child list using definition list structure. <dl>, <dt>, and <dd> elements.
	/// </summary>
	Default = 1,

	/// <summary>
	/// Output child list using table structure. <div>, <div class="row">, and <div class="cell> elements
	/// </summary>
	Grid = 2,

	/// <summary>
	/// Output child list using list structure. <ul>, <li>, and <span> elements
	/// </summary>
	List = 4,

	/// <summary>
	/// Include an ordinal number for each child.
	/// </summary>
	Numbered = 8,

	/// <summary>
	/// The container flags (Default, Grid, List), without Numbered.
	/// </summary>
	ContainerMask = Default | Grid | List,
}

/// <summary>
/// Extends ChildListFormat
/// </summary>
public static class ChildListFormatExtensions
{
	#region Methods (6) 

	/// <summary>
	/// Gets the name of the ChildListFormat flags for display.
	/// </summary>
	/// <param name="value">The format.</param>
	/// <returns></returns>
	public static string GetName(this ChildListFormat value)
	{
		bool numbered = IsNumbered(value);
		if (IsDefault(value))
		{
			if (numbered)
			{
				return "Default-Numbered";
			}
			else
			{
				return "Default";
			}
		}
		if (IsGrid(value))
		{
			if (numbered)
			{
				return "Grid-Numbered";
			}
			else
			{
				return "Grid";
			}
		}
		if (numbered)
		{
			return "List-Numbered";
		}
		else
		{
			return "List";
		}
	}

	/// <summary>
	/// Gets the child list format flags from a string using full-word matching, no abbreviations intended.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>ChildListFormat.</returns>
	public static ChildListFormat GetChildListFormat(string value)
	{
		ChildListFormat thisValue;
		switch (value)
		{
			case "default":
				thisValue = ChildListFormat.Default;
				break;
			case "numbered-default":
				thisValue = ChildListFormat.Default | ChildListFormat.Numbered;
				break;
			case "grid":
				thisValue = ChildListFormat.Grid;
				break;
			case "numbered-grid":
				thisValue = ChildListFormat.Grid | ChildListFormat.Numbered;
				break;
			case "list":
				thisValue = ChildListFormat.List;
				break;
			case "numbered-list":
				thisValue = ChildListFormat.List | ChildListFormat.Numbered;
				break;
			default:
				thisValue = ChildListFormat.Default;
				break;
		}
		return thisValue;
	}

	/// <summary>
	/// Determines whether the ChildListFormat Default flag is set.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>
	///   <c>true</c> if default bit is set; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsDefault(this ChildListFormat value)
	{
		return ((value & ChildListFormat.Default) != 0);
	}

	/// <summary>
	/// Determines whether the ChildListFormat Grid flag is set.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>
	///   <c>true</c> if grid bit is set; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsGrid(this ChildListFormat value)
	{
		return ((value & ChildListFormat.Grid) != 0);
	}

	/// <summary>
	/// Determines whether the ChildListFormat List flag is set.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>
	///   <c>true</c> if list bit is set; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsList(this ChildListFormat value)
	{
		return ((value & ChildListFormat.List) != 0);
	}

	/// <summary>
	/// Determines whether the ChildListFormat Numbered flag is set.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>
	///   <c>true</c> if numbered bit is set; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsNumbered(this ChildListFormat value)
	{
		return ((value & ChildListFormat.Numbered) != 0);
	}

	#endregion Methods 
}
