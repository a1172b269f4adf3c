using System.Xml;
using CalnoVia.Properties;

namespace CalnoVia.Genealogy.Criteria;

/// <summary>Reads a criteria-tree element: the conditions under it must all be met; no element or no
/// conditions lets everyone pass.</summary>
public static class CriteriaTree
{
	public static CriteriaTerm GetFilter(PropertiesContext propertiesContext, XmlElement? element)
	{
		return element == null
			? new TermAndOr(true) { IsAnd = true }
			: new TermAndOr(propertiesContext, element, true) { IsAnd = true };
	}
}
