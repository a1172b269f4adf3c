namespace FlatCake.Native;

/// <summary>
/// Describes the current position of the taskbar on the screen.
/// </summary>
public enum TaskbarPosition
{
    Unknown = -1,
    Left,
    Top,
    Right,
    Bottom,
}
