using CalnoVia.Genealogy;

namespace GedSite.Mapping
{
    /// <summary>
    /// No enhanced place links are made.
    /// </summary>
    public sealed class NoPlaceLinks : IPlaceLinks
    {
        public bool AddP1toP2
        {
            get { return false; }
        }

        public int ServiceCount
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the place links.
        /// </summary>
        /// <returns>An empty 'link'.</returns>
        public string GetLinks(TagEvent tagEvent, Place place, bool enableLinks, bool enablePlaceInformation)
        {
            return string.Empty;
        }
    }
}
