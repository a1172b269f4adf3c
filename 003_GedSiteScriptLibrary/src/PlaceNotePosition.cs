namespace GedSite.ScriptLibrary
{
    /// <summary>
    /// Represents the location of the place note and
    /// exhibits.  The default is above exhibits.
    /// </summary>
    public enum PlaceNotePosition
    {
        /// <summary>
        /// Position the place note above the exhibits.
        /// </summary>
        AboveExhibits = 0,

        /// <summary>
        /// Position the place note next to the exhibits.
        /// </summary>
        NextToExhibits = 1,

        /// <summary>
        /// Position the place note below the exhibits.
        /// </summary>
        BelowExhibits = 2,

        /// <summary>The default position (above the exhibits).</summary>
        Default = AboveExhibits,
    };
}
