namespace FlatCake.Controls;

/// <summary>
/// One named colour of a <see cref="ColorPalette"/>; also the data of its ColorSelected event.
/// </summary>
public sealed class ColorPaletteEntry
{
    public ColorPaletteEntry(Color color, string name)
    {
        Color = color;
        Name = name;
    }

    public Color Color { get; }

    public string Name { get; }
}
