/*
 * Fades a Color property of a control toward a target colour through reflection. Start gives the
 * base class a doubled duration and two callbacks. The first reads the current colour, blends it
 * slightly toward the target and writes it back through the property's setter. The second returns
 * true once all four channels match the target.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace FlatCake.Animation;

/// <summary>
/// Color blend animation.
/// </summary>
public sealed class ColorBlendAnimation : AnimationBase
{
    /// <summary>
    /// Starts the animation of the specified colors.
    /// </summary>
    /// <param name="control">The control.</param>
    /// <param name="property">The property name.</param>
    /// <param name="targetColor">The target color.</param>
    /// <param name="duration">The duration.</param>
    public void Start(Control control, string property, Color targetColor, int duration)
    {
        if (duration == 0)
        {
            // Don't allow zero-duration animations
            duration = 1;
        }

        this.percent = 1;
        this.Start(control, this.transitionType, 2 * duration, () =>
        {
            var currentColor = GetPropertyValue(property, control);
            // The ratio is 0.1 times half of percent. Percent starts at 1 and DoColorBlend adds
            // 0.2 on every call, so successive steps blend 0.05, 0.06, 0.07 of the remaining
            // distance.
            var newColor = this.DoColorBlend(currentColor, targetColor, 0.1 * (this.percent / 2));
            var prop = control.GetType().GetProperty(property) ?? throw new ArgumentNullException("prop");
            // Passing true to GetSetMethod also finds a non-public setter; a missing property or
            // setter throws ArgumentNullException.
            MethodInfo? met = prop.GetSetMethod(true);
            ArgumentNullException.ThrowIfNull(met, "method");
            met.Invoke(control, [newColor]);
        }
           ,
            () => {
                var currentColor = GetPropertyValue(property, control);
                if (currentColor.A.Equals(targetColor.A)
                   && currentColor.R.Equals(targetColor.R)
                   && currentColor.G.Equals(targetColor.G)
                   && currentColor.B.Equals(targetColor.B))
                {
                    return true;
                }
                return false;
            }
        );
    }

    private double percent = 1;

    /// <summary>
    /// Makes a color blend between two colors.
    /// </summary>
    /// <param name="startColor">The start color.</param>
    /// <param name="targetColor">The target color.</param>
    /// <param name="ratio">The blend ratio. A number between 0 and 1.</param>
    /// <returns>A blended color somewhere between  startColor  and  targetColor.</returns>
    private Color DoColorBlend(Color startColor, Color targetColor, double ratio)
    {
        this.percent += 0.2;
        // Each channel is a linear mix rounded half to even; with R going from 0 toward 200 at
        // ratio 0.05, the new R is 10.
        int alpha = (int)Math.Round(startColor.A * (1 - ratio) + targetColor.A * ratio, MidpointRounding.ToEven);
        int red = (int)Math.Round(startColor.R * (1 - ratio) + targetColor.R * ratio, MidpointRounding.ToEven);
        int green = (int)Math.Round(startColor.G * (1 - ratio) + targetColor.G * ratio, MidpointRounding.ToEven);
        int blue = (int)Math.Round(startColor.B * (1 - ratio) + targetColor.B * ratio, MidpointRounding.ToEven);

        return Color.FromArgb(alpha, red, green, blue);
    }

    private static Color GetPropertyValue(string pName, Control control)
    {
        // InvokeMember reads the named property, and any result that is not a Color throws
        // InvalidOperationException.
        var val = control.GetType().InvokeMember(pName, BindingFlags.GetProperty, null, control, null);

        if (val is Color c)
        {
            return c;
        }

        throw new InvalidOperationException("Unable to get color property " + pName);
    }
}
