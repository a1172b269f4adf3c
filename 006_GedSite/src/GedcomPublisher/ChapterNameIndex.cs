/*
 * Builds a name index chapter whose file name is ni1.xhtml for the key "item-chapter-name-index"
 * and si1.xhtml for any other key. It keeps the base emission, which only logs.
 */
using System;
using GedSite;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Utility;
using System.Xml;
using GedcomPublisher;

namespace GedcomPublisher
{
	internal sealed class ChapterNameIndex : ChapterOther
	{
		public ChapterNameIndex(OutputContext outputContext, XmlElement valueElement)
			: base(outputContext, valueElement)
		{
		}

		public override string FileName
		{
			get
			{
				if (this.Key.Equals("item-chapter-name-index"))
				{
					return "ni1.xhtml";
				}
				else
				{
					return "si1.xhtml";
				}
			}
		}

		public override bool RemoveIfFolderEmpty => false;
	}
}
