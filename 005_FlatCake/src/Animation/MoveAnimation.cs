/*
 * Slides a control toward a target location. Each step, the first callback recomputes X and Y and
 * assigns a new Point. The second callback reports completion only when Location equals the target
 * exactly.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FlatCake.Animation;

public sealed class MoveAnimation : AnimationBase
{
    #region Methods
    public void Start(Control control, Point targetPoint, TransitionType transitionType,
        int duration)
    {
        this.Start(control, transitionType, duration, () =>
        {
            int x = this.DoMoveAnimation(control.Location.X, targetPoint.X);
            int y = this.DoMoveAnimation(control.Location.Y, targetPoint.Y);
            control.Location = new Point(x, y);
        }, () =>
        {
            return control.Location.Equals(targetPoint);
        });
    }

    /// <summary>
    /// The start is the control's current coordinate at this step, not its position when Start was
    /// called. The (int) cast truncates toward zero, so 57.9 becomes 57.
    /// </summary>
    private int DoMoveAnimation(int startPos, int targetPos)
    {
        float time = counter - startTime;
        float start = startPos;
        float change = targetPos - startPos;
        float duration = targetTime - startTime;

        return (int)MakeTransition(time, start, duration, change);
    }
    #endregion
}
