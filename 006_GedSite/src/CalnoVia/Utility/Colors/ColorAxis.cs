namespace CalnoVia.Colors
{
    /// <summary>
    /// The colour component a colour control works on. Each component has three names, one for
    /// each kind of control: the text fields (Hue…Blue), the 2-D grid, which holds the component
    /// fixed (H, S, B, R, G, B3), and the 1-D slider, which edits it (EditableX…EditableB). A
    /// form hands one control's axis to the others, so the names of one component share a value.
    /// </summary>
    public enum ColorAxis
    {
        Hue,
        Saturation,
        Brightness,
        Red,
        Green,
        Blue,

        H = Hue,
        S = Saturation,
        B = Brightness,
        R = Red,
        G = Green,
        B3 = Blue,

        EditableX = Hue,
        EditableY = Saturation,
        EditableZ = Brightness,
        EditableR = Red,
        EditableG = Green,
        EditableB = Blue,
    }
}
