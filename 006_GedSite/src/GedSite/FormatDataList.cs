using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace GedSite;

/// <summary>
/// List format.
/// </summary>
public sealed class FormatDataList : IFormatData
{
	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FormatDataList"/> class.
	/// </summary>
	/// <param name="label">The label.</param>
	/// <param name="values">The items.</param>
	/// <param name="listType">Type of the list.</param>
	/// <param name="cssClass">The CSS class.</param>
	/// <param name="openNewContainer">True to open a new container.</param>
	public FormatDataList(string label, List<string> values, FormatDataListType listType, string cssClass, bool openNewContainer)
	{
		RecordType = FormatDataRecordType.List;
		Label = label;
		Values = values;
		ListType = listType;
		CssClass = cssClass;
		OpenNewContainer = openNewContainer;
	}

	#endregion Constructors 

	#region Methods (2) 

	/// <summary>
	/// Gets the list separator.
	/// </summary>
	/// <returns>System.String.</returns>
	public string GetSeparator()
	{
		string separator;
		switch (ListType)
		{
			case FormatDataListType.CommaSeparated:
				separator = ", ";
				break;
			case FormatDataListType.SemicolonSeparated:
				separator = "; ";
				break;
			default:
				separator = "<br/>";
				break;
		}
		return separator;
	}

	/// <summary>
	/// Gets the type of the list.
	/// </summary>
	/// <param name="propertiesContext">The properties context.</param>
	/// <param name="valueElement">The value element.</param>
	/// <returns>FormatDataListType.</returns>
	/// <exception cref="InvalidEnumArgumentException">Invalid item.pe-list-type: + listType</exception>
	public static FormatDataListType GetListType(CalnoVia.Properties.PropertiesContext propertiesContext, XmlElement valueElement)
	{
		// Determine the list-type.
		string listType = propertiesContext.File.GetValueString(valueElement, "item.pe-list-type");
		FormatDataListType thisListType;
		switch (listType)
		{
			case "comma-separated":
				thisListType = FormatDataListType.CommaSeparated;
				break;
			case "semi-separated":
				thisListType = FormatDataListType.SemicolonSeparated;
				break;
			case "row-separated":
				thisListType = FormatDataListType.RowSeparated;
				break;
			default:
				throw new InvalidEnumArgumentException("Invalid item.pe-list-type: " + listType);
		}
		return thisListType;
	}

	#endregion Methods 

	#region Properties (6) 

	/// <summary>
	/// Gets the CSS class.
	/// </summary>
	/// <value>The CSS class.</value>
	public string CssClass { get; }

	/// <summary>
	/// Gets the label.
	/// </summary>
	public string Label { get; }

	/// <summary>
	/// Gets the type of the list.
	/// </summary>
	/// <value>The type of the list.</value>
	public FormatDataListType ListType { get; }

	/// <summary>
	/// Gets a value indicating whether [open new container].
	/// </summary>
	/// <value><c>true</c> if [open new container]; otherwise, <c>false</c>.</value>
	public bool OpenNewContainer { get; }

	/// <summary>
	/// Gets the record type.
	/// </summary>
	/// <value>The type of the record.</value>
	public FormatDataRecordType RecordType { get; }

	/// <summary>
	/// Gets the items.
	/// </summary>
	/// <value>The items.</value>
	public List<string> Values { get; }

	#endregion Properties 
}
