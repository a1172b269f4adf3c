/*
 * Maps anchor names, case-insensitively, to the HREF of the page that holds them. Both the link
 * fragment and the anchor element's id are the prefix plus the lowercased name, so they match
 * whatever casing was used when the anchor was registered.
 */
using CalnoVia.Utility;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GedSite
{
	public class AnchorManager
	{
		public AnchorManager(string prefix)
		{
			Prefix = prefix;
			_anchors = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase);
		}
		public string Prefix { get; private set; }

		public void Add(string name, string href)
		{
			// The first registration of a name wins; a later duplicate is logged and its href is
			// discarded.
			if (!_anchors.TryAdd(name, href))
			{
				log.Error("Duplicate Anchor name={0}, href '{1}' ignored", name, href);
			}
		}

		public string GetHRef(string name)
		{
			if (_anchors.TryGetValue(name, out var value))
			{
				return value + '#' + Prefix + name.ToLower();
			}
			log.Error("Anchor '{0}' not found", name);
			return string.Empty;
		}
		public string GetAnchorHtml(string name)
		{
			return string.Format("<a id=\"{0}{1}\"></a>", Prefix, name.ToLower());
		}
		private readonly Dictionary<string,string> _anchors;
		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	}
}
