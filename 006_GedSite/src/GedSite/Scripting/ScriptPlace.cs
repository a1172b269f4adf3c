namespace GedSite.Scripting
{
    using System;
    using GedcomPublisher;
    using GedSite.ScriptLibrary;
    using CalnoVia.Genealogy;
    using CalnoVia.Html;
    using CalnoVia.Text;

    /// <summary>
    /// Script place provides an interface to the script related to a place.
    /// </summary>
    public sealed class ScriptPlace : IScriptPlace
    {
        public ScriptPlace(OutputContext outputContext, Place place, string links)
        {
            LatLongPosition = LatLongPosition.Default;
            NotePosition = PlaceNotePosition.Default;

            Note = place.Parts["Note"];
            Note = ResolveTextCodes(outputContext, Note);
            if (!string.IsNullOrEmpty(Note))
            {
                Note = Note.RemoveEscapes();
            }

            Links = links;

            if (place.HasLatLong)
            {
                LatLong = place.LatLong.ToString();
                Latitude = place.LatLong.Latitude;
                Longitude = place.LatLong.Longitude;
            }
            else
            {
                LatLong = string.Empty;
            }

            Exhibits = GetExhibits(outputContext, place);
        }

        /// <summary>
        /// Gets the HTML of the place exhibits.
        /// </summary>
        /// <value>
        /// The HTML of the place exhibits.
        /// </value>
        public string Exhibits { get; private set; }

        /// <summary>
        /// Gets the note.
        /// </summary>
        /// <value>
        /// The note.
        /// </value>
        public string Note { get; private set; }

        /// <summary>
        /// Gets the latitude and longitude in the format
        /// latitude,longitude using a decimal separator based on the current culture.
        /// Latitude south of the equator is denoted by a leading minus sign.
        /// Longitude west of the prime meridian is denoted by a leading minus sign.
        /// </summary>
        /// <value>
        /// The latitude and longitude.
        /// </value>
        public string LatLong { get; private set; }

        /// <summary>
        /// Gets the latitude south of the equator is denoted by a leading minus sign.
        /// </summary>
        /// <value>
        /// The latitude.
        /// </value>
        public double Latitude { get; private set; }

        /// <summary>
        /// Gets the longitude.
        /// </summary>
        /// <value>
        /// The longitude west of the prime meridian is denoted by a leading minus sign.
        /// </value>
        public double Longitude { get; private set; }

        /// <summary>
        /// Gets the enhanced links.
        /// </summary>
        /// <value>
        /// The enhanced links.
        /// </value>
        public string Links { get; private set; }

        /// <summary>
        /// Gets or sets the default position of the latitude and longitude.
        /// </summary>
        /// <value>
        /// The latitude and longitude default position.
        /// </value>
        public LatLongPosition LatLongPosition { get; set; }

        /// <summary>
        /// Gets or sets the default location of the note.
        /// </summary>
        /// <value>
        /// The default location of the note.
        /// </value>
        public PlaceNotePosition NotePosition { get; set; }

        private static string ResolveTextCodes(OutputContext outputContext, string text)
        {
            if (text.IndexOf('[') != -1)
            {
                bool hasTags = text.IndexOf('<') != -1;
                if (hasTags)
                {
                    hasTags = text.HasLineManagementHtml();
                }

                if (hasTags)
                {
                    text = text.Replace(Environment.NewLine, string.Empty);
                    text = text.Replace("[NL]", string.Empty);
                }
                else
                {
                    text = text.Replace(Environment.NewLine, outputContext.BreakTag);
                    text = text.Replace("[NL]", outputContext.BreakTag);
                }

                text = outputContext.GedSiteTextCodes.Replace(text, true);
            }

            return text;
        }

        private static string GetExhibits(OutputContext outputContext, Place place)
        {
            if (place.Exhibits.Count > 0)
            {
                var htmlBuilder = new HtmlBuilder { IsXHtml = outputContext.IsXHtml };
                outputContext.ExhibitsHandler.AddPlaceExhibits(htmlBuilder, place);
                return htmlBuilder.ToString();
            }

            return string.Empty;
        }
    }
}
