namespace GedSite.ScriptLibrary
{
    /// <summary>
    /// Represents the location of the place latitude / longitude page
    /// contents.  The default is top.
    /// </summary>
    public enum LatLongPosition
    {
        /// <summary>
        /// Position the place latitude / longitude page
        /// contents at top of the page.
        /// </summary>
        Top = 0,
        
        /// <summary>
        /// Position the place latitude / longitude page
        /// contents at bottom of the page.
        /// </summary>
        Bottom = 1,

        /// <summary>The default position (the top of the page).</summary>
        Default = Top
    };
}
