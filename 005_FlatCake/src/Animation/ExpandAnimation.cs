/*
 * Grows or shrinks a control toward a target size. Each step, the first callback recomputes the
 * width and height and assigns both at once. The second callback reports completion only when the
 * control's Size equals the target exactly.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FlatCake.Animation;

public sealed class ExpandAnimation : AnimationBase
{
    #region Methods
    public void Start(Control control, Size targetSize, TransitionType transitionType,
        int duration)
    {
        this.Start(control, transitionType, duration, () =>
        {
            int width = this.DoExpandAnimation(control.Width, targetSize.Width);
            int height = this.DoExpandAnimation(control.Height, targetSize.Height);
            control.Size = new Size(width, height);
        }, () =>
        {
            return control.Size.Equals(targetSize);
        });
    }

    /// <summary>
    /// The start is the control's current dimension at this step, so each step measures the change
    /// from wherever the control now is. The float result is truncated, so 149.8 becomes 149.
    /// </summary>
    private int DoExpandAnimation(int startSize, int targetSize)
    {
        float time = counter - startTime;
        float start = startSize;
        float change = targetSize - startSize;
        float duration = targetTime - startTime;

        return (int)MakeTransition(time, start, duration, change);
    }
    #endregion
}
