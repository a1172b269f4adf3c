/*
 * Writes CSS rules from user-style entries. For each enabled entry, every "user-style.selector-X"
 * property is paired with "user-style.parameters-X" and written as "selector{parameters}" on its
 * own line.
 */
namespace GedSite;

using System.Text;
using System.Xml;
using CalnoVia.Properties;

internal sealed class UserStylesMaker
{
	readonly PropertiesContext _pc;

	public UserStylesMaker(PropertiesContext propertiesContext)
	{
		_pc = propertiesContext;
	}

	public void EmitStyles(StringBuilder sb, XmlElement listElement)
	{
		// Selects only the direct child p elements whose k attribute is "user-style".
		string xpathExpression = String.Format("p[@k='{0}']", "user-style");

		foreach (XmlElement valueElement in listElement.SelectNodes(xpathExpression))
		{
			// Defaults to false, so an entry without an enabled value is skipped.
			bool isEnabled = _pc.File.GetValueBoolean(valueElement, "item.enabled", false);

			if (!isEnabled)
			{
				continue;
			}

			EmitStyle(sb, valueElement);
		}
	}

	void EmitStyle(StringBuilder sb, XmlElement userStyle)
	{
		foreach (XmlElement valueElement in userStyle.SelectNodes("p"))
		{
			string keyName = valueElement.GetAttribute("k");

			if (!keyName.StartsWith("user-style.selector-"))
			{
				continue;
			}

			// The suffix pairs a selector with its parameters: "user-style.selector-3" yields "3",
			// which reads "user-style.parameters-3".
			string value = keyName.Substring("user-style.selector-".Length, keyName.Length - "user-style.selector-".Length);
			string selectorName = _pc.File.GetValueString(userStyle, keyName);
			string selectorValue = _pc.File.GetValueString(userStyle, "user-style.parameters-" + value);

			// A rule with empty parameters is skipped, but an empty selector name is still
			// written.
			if (String.IsNullOrEmpty(selectorValue))
			{
				continue;
			}

			sb.Append(selectorName).Append('{').Append(selectorValue).AppendLine("}");
		}
	}
}
