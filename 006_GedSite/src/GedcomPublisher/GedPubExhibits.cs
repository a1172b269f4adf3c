/*
 * Limits exhibits in the output to those whose adjusted web type is photograph or web. When the
 * base class's alternate-only flag is set, only alternates pass.
 */
using CalnoVia.Genealogy;
using GedSite.ExhibitHandlers;

namespace GedcomPublisher
{
	internal class GedPubExhibits : GedExhibits
	{
		public GedPubExhibits(GedSite.OutputContext outputContext)
			: base(outputContext)
		{

		}

		public override bool IncludeExhibit(Exhibit exhibit, bool isAlternate)
		{
			ExhibitType webType = Exhibit.GetAdjustedWebType(exhibit);
			if ((webType != ExhibitType.Photograph) && (webType != ExhibitType.Web))
				return false;
			if (!_alternateOnly)
			{
				return true;
			}
			return isAlternate;
		}
	}
}
