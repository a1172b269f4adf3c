namespace GedSite.ScriptLibrary
{
    /// <summary>
    /// Represents a place.
    /// </summary>
    public interface IScriptPlace
    {
        /// <summary>
        /// Gets the exhibits.
        /// </summary>
        string Exhibits { get; }

        /// <summary>
        /// Gets the note.
        /// </summary>
        string Note { get; }

        /// <summary>
        /// Gets the latitude/longitude note.
        /// </summary>
        string LatLong { get; }

        /// <summary>
        /// Gets the latitude.
        /// </summary>
        double Latitude { get; }

        /// <summary>
        /// Gets the longitude.
        /// </summary>
        double Longitude { get; }

        /// <summary>
        /// Gets the links, also known as citations.
        /// </summary>
        string Links { get; }

        /// <summary>
        /// Gets the place latitude/longitude position.
        /// </summary>
        LatLongPosition LatLongPosition { get; }

        /// <summary>
        /// Gets the place note position.
        /// </summary>
        PlaceNotePosition NotePosition { get; }
    }
}
