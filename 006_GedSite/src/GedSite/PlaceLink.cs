namespace GedSite
{
    /// <summary>
    /// Represent a href to a place page.
    /// </summary>
    public static class PlaceLink
    {
        /// <summary>
        /// Gets the href to a place page by ID.
        /// </summary>
        public static string GetHRef(int id)
        {
            return GetPageHRef(id);
        }

        /// <summary>
        /// Gets the a href to a place page.
        /// </summary>
        public static string GetPageHRef(int id)
        {
            return string.Format(GedSitePaths.PlacePageUrlFormat, GedSitePaths.PlacePagesFolderName, id.ToString());
        }
        public static string GetPageFilename(int id)
        {
            return string.Format(GedSitePaths.PlacePageFilenameFormat, id.ToString());
        }
    }
}
