/*
 * Holds the settings for rendering one image; they are set once in the constructor and read
 * through properties, and only Note can change afterwards. The static GetExhibitPageFromAlignment
 * maps an alignment word to an embedded page mode.
 */
using System.Diagnostics;
using CalnoVia.Genealogy;

namespace GedSite.ExhibitHandlers
{
    public class ImageRenderOptions
    {
        private readonly string _alignment;
        private readonly bool _caption;
        private readonly string _cssClass;
        private readonly int _height;
        private readonly string _href;
        private readonly bool _lightBox;
        /// <summary>
        /// Not readonly: this is the only field that can change after construction, through the
        /// Note setter.
        /// </summary>
        private bool _note;
        private readonly int _width;

        ////////////////////////////////////////////////////////////////////////

        public static ExhibitPage GetExhibitPageFromAlignment(string alignment)
        {
            // Matching ignores case: "Left" gives EmbedLeft, "RIGHT" gives EmbedRight, and any
            // other text, including an empty string, gives EmbedCenter. A null alignment throws at
            // ToLower.
            switch (alignment.ToLower())
            {
                case "left":
                    return ExhibitPage.EmbedLeft;
                case "right":
                    return ExhibitPage.EmbedRight;
                default:
                    return ExhibitPage.EmbedCenter; // "" treat as center.
            }
        }

        ////////////////////////////////////////////////////////////////////////

        public ImageRenderOptions(string alignment, int width, int height, string href, string cssClass, bool lightBox, bool caption)
        {
            // Stored lowercased, so Alignment returns "left" for an input of "Left"; a null input
            // throws here.
            _alignment = alignment.ToLower();
            _width = width;
            _height = height;
            _href = href;
            _cssClass = cssClass;
            _lightBox = lightBox;
            _caption = caption;
            // Note always starts false; it can only be switched on later through its setter.
            Note = false;
        }

        ////////////////////////////////////////////////////////////////////////
        // Properties.

        public string Alignment
        {
            // DebuggerStepThrough makes the debugger step over these getters.
            [DebuggerStepThrough()]
            get { return _alignment; }
        }

        public bool Caption
        {
            [DebuggerStepThrough()]
            get { return _caption; }
        }

        public string CssClass
        {
            [DebuggerStepThrough()]
            get { return _cssClass; }
        }

        public int Height
        {
            [DebuggerStepThrough()]
            get { return _height; }
        }

        public string HRef
        {
            [DebuggerStepThrough()]
            get { return _href; }
        }

        public bool LightBox
        {
            [DebuggerStepThrough()]
            get { return _lightBox; }
        }

        public bool Note
        {
            [DebuggerStepThrough()]
            get { return _note; }
            set { _note = value; }
        }

        public int Width
        {
            [DebuggerStepThrough()]
            get { return _width; }
        }
    }
}
