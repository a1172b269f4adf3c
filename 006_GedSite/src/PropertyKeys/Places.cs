namespace PropertyKeys
{
  /// <summary>
  /// The Places stylesheet features properties.
  /// </summary>
  static class Places
  {
    /// <summary>
    /// The location of the latitude/longitude in the P/E Item Places content.
    /// </summary>
    public const string LatLongPosition = "places.lat-long-position";
    /// <summary>
    /// A position.
    /// </summary>
    public const string LatLongPosition_Top = "top";
    /// <summary>
    /// A position.
    /// </summary>
    public const string LatLongPosition_Bottom = "bottom";

    /// <summary>
    /// The location of the place notes in the P/E Item Places content.
    /// </summary>
    public const string NotePosition = "places.note-position";
    /// <summary>
    /// A position.
    /// </summary>
    public const string NotePosition_AboveExhibits = "above-exhibits";
    /// <summary>
    /// A position.
    /// </summary>
    public const string NotePosition_NextToExhibits = "next-to-exhibits";
    /// <summary>
    /// A position.
    /// </summary>
    public const string NotePosition_BelowExhibits = "below-exhibits";

    /// <summary>
    /// The source of place information.
    /// </summary>
    public const string PlaceInfo = "places.place-info";

    /// <summary>
    /// The folder layout for the place info loactions.
    /// </summary>
    public const string PlaceInfoPages = "places.place-info-pages";
  }
}
