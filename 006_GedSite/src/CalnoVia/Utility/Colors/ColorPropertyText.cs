/*
 * Defaults the button, title and palette texts to English and leaves every tip empty. A caller
 * replaces any text by setting its property.
 */
namespace CalnoVia.Colors
{
    /// <summary>The display texts of the colour editor, so that they can be translated.</summary>
    public class ColorPropertyText
    {
        public string CancelButtonText { get; set; } = "Cancel";

        public string ColorBoxTip { get; set; } = string.Empty;

        public string ColorEditorTitle { get; set; } = "Color Editor";

        public string CurrentColorTip { get; set; } = string.Empty;

        public string GeneralPaletteLabel { get; set; } = "General Palette";

        public string GeneralPaletteTip { get; set; } = string.Empty;

        public string LabelTip { get; set; } = string.Empty;

        public string NewColorTip { get; set; } = string.Empty;

        public string OkButtonText { get; set; } = "OK";

        public string ThemePaletteLabel { get; set; } = "Theme Palette";

        public string ThemePaletteTip { get; set; } = string.Empty;
    }
}
