namespace GedSite
{
	/// <summary>
	/// A page item that defines link anchors: it adds them, with the address of the page it is on.
	/// </summary>
	public interface IAnchorSource
	{
		void AddAnchors(AnchorManager anchors, string parentHRef);
	}
}
