/*
 * Switches a Graphics to anti-aliased drawing for the length of a using block and puts the
 * previous smoothing mode back when disposed.
 */
using System.Drawing.Drawing2D;

namespace FlatCake.Controls;

/// <summary>
/// Anti-aliased drawing scope.
/// </summary>
public sealed class UseAntiAlias : IDisposable
{
    private readonly Graphics _graphics;
    private readonly SmoothingMode _smoothingMode;

    public UseAntiAlias(Graphics graphics)
    {
        _graphics = graphics;
        _smoothingMode = graphics.SmoothingMode;
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
    }

    public void Dispose()
    {
        _graphics.SmoothingMode = _smoothingMode;
    }
}
