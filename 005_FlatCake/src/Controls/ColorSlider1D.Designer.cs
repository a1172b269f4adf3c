using System.Drawing;
using System.Windows.Forms;

namespace FlatCake.Controls;

partial class ColorSlider1D
{
    private System.ComponentModel.IContainer? components = null;

    private void InitializeComponent()
    {
        SuspendLayout();
        AutoScaleMode = AutoScaleMode.Inherit;
        Margin = new Padding(0);
        MaximumSize = new Size(40, 265);
        MinimumSize = new Size(24, 265);
        Name = "ColorSlider1D";
        Size = new Size(24, 265);
        ResumeLayout(false);
    }
}
