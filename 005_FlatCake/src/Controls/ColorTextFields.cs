/*
 * Keeps one color in two synchronized forms, a ColorHsb and a System.Drawing.Color, and mirrors it
 * into seven text boxes, six axis radio buttons and a new/old swatch pair. A user edit flows one
 * way: a TextChanged handler parses and checks its box, builds a color from that value plus the
 * untouched components, and passes it to SetHsb or SetRgb, which assign HSB or RGB and raise
 * SelectionChanged. Those property setters raise valueChanging while they rewrite every box, so
 * the TextChanged events they cause are ignored instead of feeding back. Radio buttons follow the
 * same pattern through SetAxis and AxisChanged. Focus handlers select a box's whole text on entry.
 */
using CalnoVia.Colors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FlatCake.Controls
{
    public class ColorTextFields : UserControl
    {
        /// <summary>
        /// While true, code rather than the user is writing the controls, and every TextChanged and
        /// CheckedChanged handler returns early; without it, rewriting one box would re-parse into
        /// the color and raise events in a loop.
        /// </summary>
        private bool valueChanging;
        private ColorAxis axis;
        /// <summary>
        /// hsb and rgb describe the same color and are kept in step only by the HSB and RGB
        /// setters; writing either field directly would leave the other field and the text boxes
        /// stale.
        /// </summary>
        private ColorHsb hsb;
        private Color rgb;
        /// <summary>
        /// Set once a box's text has been auto-selected and cleared on Leave, so later clicks
        /// inside the same box place the caret instead of reselecting everything.
        /// </summary>
        private bool alreadyFocused;
        private ColorPropertyText colorPropertyText;

        private IContainer components;
        private FlatTextBox txtHex;
        private FlatLabel lblHex;
        private FlatRadioButton radioBlue;
        private FlatRadioButton radioGreen;
        private FlatRadioButton radioRed;
        private FlatRadioButton radioBrightness;
        private FlatRadioButton radioSaturation;
        private FlatRadioButton radioHue;
        private FlatLabel lblBrightnessSymbol;
        private FlatLabel lblSaturationSymbol;
        private FlatLabel lblHueSymbol;
        private FlatTextBox txtBlue;
        private FlatTextBox txtGreen;
        private FlatTextBox txtRed;
        private FlatTextBox txtBrightness;
        private FlatTextBox txtSaturation;
        private FlatTextBox txtHue;
        private Label oldColor;
        private Label newColor;
        private PictureBox newOldContainer;
        private ToolTip toolTip1;


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorHsb HSB
        {
            get { return this.hsb; }
            set
            {
                // The flag goes up before the assignment so UpdateControls' text writes do not
                // re-enter the handlers; finally lowers it even if conversion or drawing throws.
                this.valueChanging = true;
                try
                {
                    this.hsb = value;
                    this.rgb = this.hsb;
                    this.UpdateControls();
                }
                finally
                {
                    this.valueChanging = false;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color RGB
        {
            get { return this.rgb; }
            set
            {
                this.valueChanging = true;
                try
                {
                    this.rgb = value;
                    this.hsb = this.rgb;
                    this.UpdateControls();
                }
                finally
                {
                    this.valueChanging = false;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color InitialColor
        {
            get { return this.oldColor.BackColor; }
            set
            {
                // Goes through RGB, so the current color and every field are reset too before the
                // old swatch copies rgb; the getter reads the swatch, which shows the designer's
                // Silver until this is first assigned.
                this.RGB = value;
                this.oldColor.BackColor = this.rgb;
                this.oldColor.Update();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ColorAxis Axis
        {
            get { return this.axis; }
            set
            {
                // The field is assigned before the switch, so an undefined enum value is stored
                // even though the default branch then throws ArgumentException.
                this.axis = value;
                try
                {
                    // Checking a radio fires CheckedChanged on it and on the one it unchecks; the
                    // flag makes SetAxis ignore both, so setting Axis from code never raises
                    // AxisChanged.
                    this.valueChanging = true;
                    switch (this.axis)
                    {
                        case ColorAxis.Hue:
                            this.radioHue.Checked = true;
                            break;
                        case ColorAxis.Saturation:
                            this.radioSaturation.Checked = true;
                            break;
                        case ColorAxis.Brightness:
                            this.radioBrightness.Checked = true;
                            break;
                        case ColorAxis.Red:
                            this.radioRed.Checked = true;
                            break;
                        case ColorAxis.Green:
                            this.radioGreen.Checked = true;
                            break;
                        case ColorAxis.Blue:
                            this.radioBlue.Checked = true;
                            break;
                        default:
                            throw new ArgumentException("Unexpected ColorAxis value");
                    }
                }
                finally
                {
                    this.valueChanging = false;
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ColorPropertyText ColorPropertyText
        {
            get { return this.colorPropertyText; }
            set
            {
                // The setter reads value's members directly, so assigning null throws a
                // NullReferenceException after the field is already set.
                this.colorPropertyText = value;
                this.toolTip1.SetToolTip(this.newColor, value.NewColorTip);
                this.toolTip1.SetToolTip(this.oldColor, value.CurrentColorTip);
            }
        }

        /// <summary>
        /// Raised only after a user edit that parsed and passed its check, carrying the resulting
        /// rgb; assigning HSB, RGB or InitialColor from code does not raise it.
        /// </summary>
        public event EventHandler<ColorControlChangedEventArgs>? SelectionChanged;

        public event EventHandler<ColorAxisChangedEventArgs>? AxisChanged;

        public ColorTextFields()
        {
            this.colorPropertyText = new ColorPropertyText();
            this.InitializeComponent();

            // the base new color should be inside the new/old container
            this.newColor.Top = this.newOldContainer.Top + 1;
            // With the designer's 96 by 78 container at (4, 220), newColor lands at (5, 221) sized
            // 94 by 38, since (78 - 2) / 2 is 38, overriding its designer size.
            this.newColor.Left = this.newOldContainer.Left + 1;
            this.newColor.Width = this.newOldContainer.Width - 2;
            this.newColor.Height = (this.newOldContainer.Height - 2) / 2;

            // This will be the old color box which will have no border
            this.oldColor.Left = this.newColor.Left;
            // The old swatch sits directly below, at top 221 + 38 = 259, so the two halves fill
            // the container's inside.
            this.oldColor.Top = this.newColor.Top + this.newColor.Height;
            this.oldColor.Width = this.newColor.Width;
            this.oldColor.Height = this.newColor.Height;

            // Handlers are attached only after InitializeComponent has created the controls they
            // reference.
            this.SetTextHandlers();
            this.SetRadioHandlers();

            // This runs through SetAxis with valueChanging false, so Axis becomes Red; no handler
            // can be subscribed to AxisChanged yet, so nothing outside sees it.
            this.radioRed.Checked = true;
        }

        protected virtual void OnSelectionChanged(ColorControlChangedEventArgs e)
        {
            this.SelectionChanged?.Invoke(this, e);
        }

        protected virtual void OnAxisChanged(ColorAxisChangedEventArgs e)
        {
            this.AxisChanged?.Invoke(this, e);
        }

        private void UpdateControls()
        {
            this.UpdateTextBoxes();

            this.newColor.BackColor = this.rgb;
            this.newColor.Update();
        }

        /// <summary>
        /// Assigning Text resets the caret, so the selection is saved and restored; a box the user
        /// is typing in keeps its caret when the other fields' edits rewrite it.
        /// </summary>
        private static void SetText(FlatTextBox textBox, string text)
        {
            var start = textBox.SelectionStart;
            var len = textBox.SelectionLength;

            textBox.Text = text;

            textBox.SelectionStart = start;
            textBox.SelectionLength = len;
            textBox.Update();
        }

        /// <summary>
        /// H is stored from 0 to 1 and S and B from 0 to 1, shown as degrees and percent: H 0.5
        /// shows 180, S 0.125 gives 12.5, which Math.Round's default to-even rule shows as 12.
        /// </summary>
        private void UpdateTextBoxes()
        {
            SetText(this.txtHue, Convert.ToInt32(Math.Round(this.hsb.H * 360)).ToString());
            SetText(this.txtSaturation, Convert.ToInt32(Math.Round(this.hsb.S * 100)).ToString());
            SetText(this.txtBrightness, Convert.ToInt32(Math.Round(this.hsb.B * 100)).ToString());

            SetText(this.txtRed, this.rgb.R.ToString());
            SetText(this.txtGreen, this.rgb.G.ToString());
            SetText(this.txtBlue, this.rgb.B.ToString());

            // The hex box is rewritten only when empty or when its text decodes to a different
            // color, so text the user typed that already decodes to the current color stays as
            // typed rather than being replaced by ToHex's form.
            if (this.txtHex.Text.Length == 0
                || this.rgb != CssColor.HexToColor(this.txtHex.Text))
            {
                SetText(this.txtHex, this.rgb.ToHex());
            }
        }

        /// <summary>
        /// Each radio raises CheckedChanged both when checked and when unchecked; only the newly
        /// checked one passes the Checked test, so a user switch raises AxisChanged once.
        /// </summary>
        private void SetAxis(RadioButton radioButton, ColorAxis axis)
        {
            if (!this.valueChanging)
            {
                if (radioButton.Checked)
                {
                    this.Axis = axis;
                    this.OnAxisChanged(new ColorAxisChangedEventArgs(axis));
                }
            }
        }

        private void RadioHue_CheckedChanged(object sender, EventArgs e)
        {
            this.SetAxis(this.radioHue, ColorAxis.Hue);
        }

        private void RadioSat_CheckedChanged(object sender, EventArgs e)
        {
            this.SetAxis(this.radioSaturation, ColorAxis.Saturation);
        }

        private void RadioBrightness_CheckedChanged(object sender, EventArgs e)
        {
            this.SetAxis(this.radioBrightness, ColorAxis.Brightness);
        }

        private void RadioRed_CheckedChanged(object sender, EventArgs e)
        {
            this.SetAxis(this.radioRed, ColorAxis.Red);
        }

        private void RadioGreen_CheckedChanged(object sender, EventArgs e)
        {
            this.SetAxis(this.radioGreen, ColorAxis.Green);
        }

        private void RadioBlue_CheckedChanged(object sender, EventArgs e)
        {
            this.SetAxis(this.radioBlue, ColorAxis.Blue);
        }


        private void SetHsb(ColorHsb value)
        {
            this.HSB = value;
            // The event carries rgb, which the HSB setter has just derived from the new hsb.
            this.OnSelectionChanged(new ColorControlChangedEventArgs(this.rgb));
        }

        private void TxtHue_TextChanged(object sender, EventArgs e)
        {
            if (!this.valueChanging)
            {
                if (int.TryParse(this.txtHue.Text, out int value))
                {
                    // The entry is applied only when LimitToRange returns it unchanged; otherwise,
                    // and for text that fails to parse such as an empty box, the text stays as
                    // typed and the color is untouched.
                    var limited = value.LimitToRange(0, 360);
                    if (value == limited)
                    {
                        // An entry of 180 becomes H = 0.5 combined with the current S and B;
                        // SetHsb then rewrites every box, this one included, with its caret kept.
                        this.SetHsb(new ColorHsb(value / (double)360, this.hsb.S, this.hsb.B));
                    }
                }
            }
        }

        private void TxtSaturation_TextChanged(object sender, EventArgs e)
        {
            if (!this.valueChanging)
            {
                if (int.TryParse(this.txtSaturation.Text, out int value))
                {
                    var limited = value.LimitToRange(0, 100);
                    if (value == limited)
                    {
                        // Same pattern as hue on a 0 to 100 scale: 40 gives S = 0.4 with H and B
                        // unchanged.
                        this.SetHsb(new ColorHsb(this.hsb.H, value / (double)100, this.hsb.B));
                    }
                }
            }
        }

        private void TxtBrightness_TextChanged(object sender, EventArgs e)
        {
            if (!this.valueChanging)
            {
                if (int.TryParse(this.txtBrightness.Text, out int value))
                {
                    var limited = value.LimitToRange(0, 100);
                    if (value == limited)
                    {
                        this.SetHsb(new ColorHsb(this.hsb.H, this.hsb.S, value / (double)100));
                    }
                }
            }
        }

        private void SetRgb(Color value)
        {
            this.RGB = value;
            // After the RGB setter, value equals rgb, so passing either gives the same event.
            this.OnSelectionChanged(new ColorControlChangedEventArgs(value));
        }

        private void TxtRed_TextChanged(object sender, EventArgs e)
        {
            if (!this.valueChanging)
            {
                if (int.TryParse(this.txtRed.Text, out int value))
                {
                    var limited = value.LimitToRange(0, 255);
                    if (value == limited)
                    {
                        // FromArgb with three components yields an opaque color, so any alpha
                        // given through RGB is dropped after a channel edit.
                        this.SetRgb(Color.FromArgb(value, this.rgb.G, this.rgb.B));
                    }
                }
            }
        }

        private void TxtGreen_TextChanged(object sender, EventArgs e)
        {
            if (!this.valueChanging)
            {
                if (int.TryParse(this.txtGreen.Text, out int value))
                {
                    var limited = value.LimitToRange(0, 255);
                    if (value == limited)
                    {
                        this.SetRgb(Color.FromArgb(this.rgb.R, value, this.rgb.B));
                    }
                }
            }
        }

        private void TxtBlue_TextChanged(object sender, EventArgs e)
        {
            if (!this.valueChanging)
            {
                if (int.TryParse(this.txtBlue.Text, out int value))
                {
                    int limited = value.LimitToRange(0, 255);
                    if (value == limited)
                    {
                        this.SetRgb(Color.FromArgb(this.rgb.R, this.rgb.G, value));
                    }
                }
            }
        }

        /// <summary>
        /// Only lengths 3 and 6 are decoded, so partial entries of 1, 2, 4 or 5 characters while
        /// typing leave the color unchanged.
        /// </summary>
        private void TxtHex_TextChanged(object sender, EventArgs e)
        {
            if (!this.valueChanging)
            {
                if (!string.IsNullOrEmpty(this.txtHex.Text))
                {
                    if (this.txtHex.Text.Length == 3 || this.txtHex.Text.Length == 6)
                    {
                        this.SetRgb(CssColor.HexToColor(this.txtHex.Text));
                    }
                }
            }
        }

        private void SetRadioHandlers()
        {
            this.radioRed.CheckedChanged += new EventHandler(this.RadioRed_CheckedChanged);
            this.radioGreen.CheckedChanged += new EventHandler(this.RadioGreen_CheckedChanged);
            this.radioBlue.CheckedChanged += new EventHandler(this.RadioBlue_CheckedChanged);
            this.radioHue.CheckedChanged += new EventHandler(this.RadioHue_CheckedChanged);
            this.radioSaturation.CheckedChanged += new EventHandler(this.RadioSat_CheckedChanged);
            this.radioBrightness.CheckedChanged += new EventHandler(this.RadioBrightness_CheckedChanged);
        }

        /// <summary>
        /// The focus-selection handlers go on all seven boxes, then each box gets its own
        /// TextChanged handler.
        /// </summary>
        private void SetTextHandlers()
        {
            var textBoxes = new List<FlatTextBox>();
            textBoxes.Add(this.txtHex);
            textBoxes.Add(this.txtRed);
            textBoxes.Add(this.txtGreen);
            textBoxes.Add(this.txtBlue);
            textBoxes.Add(this.txtHue);
            textBoxes.Add(this.txtSaturation);
            textBoxes.Add(this.txtBrightness);
            foreach (var textBox in textBoxes)
            {
                this.SetTextHandlers(textBox);
            }

            this.txtHue.TextChanged += new EventHandler(this.TxtHue_TextChanged);
            this.txtSaturation.TextChanged += new EventHandler(this.TxtSaturation_TextChanged);
            this.txtBrightness.TextChanged += new EventHandler(this.TxtBrightness_TextChanged);
            this.txtRed.TextChanged += new EventHandler(this.TxtRed_TextChanged);
            this.txtGreen.TextChanged += new EventHandler(this.TxtGreen_TextChanged);
            this.txtBlue.TextChanged += new EventHandler(this.TxtBlue_TextChanged);
            this.txtHex.TextChanged += new EventHandler(this.TxtHex_TextChanged);
        }

        private void SetTextHandlers(FlatTextBox textBox)
        {
            textBox.GotFocus += new EventHandler(this.TextBox1_GotFocus);
            textBox.MouseUp += new MouseEventHandler(this.TextBox1_MouseUp);
            textBox.Leave += new EventHandler(this.TextBox1_Leave);
        }

        private void TextBox1_Leave(object? sender, EventArgs e)
        {
            this.alreadyFocused = false;
        }

        private void TextBox1_GotFocus(object? sender, EventArgs e)
        {
            // Select all text only if the mouse isn't down.
            // This makes tabbing to the textbox give a nice, cozy,
            // selection.
            if (MouseButtons == MouseButtons.None)
            {
                if (sender is TextBox box)
                {
                    box.SelectAll();
                    this.alreadyFocused = true;
                }
            }
        }

        /// <summary>
        /// A click into a box skips GotFocus's selection because a button is down; the first
        /// MouseUp selects everything unless the user dragged out a selection, and alreadyFocused
        /// then lets later clicks place the caret until the box is left.
        /// </summary>
        private void TextBox1_MouseUp(object? sender, MouseEventArgs e)
        {
            var box = sender as TextBox;
            if (box != null)
            {
                if (!alreadyFocused && box.SelectionLength == 0)
                {
                    this.alreadyFocused = true;
                    box.SelectAll();
                }
            }
        }

        /// <summary>
        /// components owns the tooltip; the child controls are disposed by base.Dispose through the
        /// Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout; the newColor and oldColor sizes and positions set here are
        /// replaced by the constructor, and newOldContainer is added last so the swatches draw
        /// above it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.txtHex = new FlatTextBox();
            this.lblHex = new FlatLabel();
            this.radioBlue = new FlatRadioButton();
            this.radioGreen = new FlatRadioButton();
            this.radioRed = new FlatRadioButton();
            this.radioBrightness = new FlatRadioButton();
            this.radioSaturation = new FlatRadioButton();
            this.radioHue = new FlatRadioButton();
            this.lblBrightnessSymbol = new FlatLabel();
            this.lblSaturationSymbol = new FlatLabel();
            this.lblHueSymbol = new FlatLabel();
            this.txtBlue = new FlatTextBox();
            this.txtGreen = new FlatTextBox();
            this.txtRed = new FlatTextBox();
            this.txtBrightness = new FlatTextBox();
            this.txtSaturation = new FlatTextBox();
            this.txtHue = new FlatTextBox();
            this.oldColor = new Label();
            this.newColor = new Label();
            this.newOldContainer = new PictureBox();
            this.toolTip1 = new ToolTip(this.components);
            ((ISupportInitialize)this.newOldContainer).BeginInit();
            this.SuspendLayout();
            //
            // txtHex
            //
            this.txtHex.AutoSize = false;
            this.txtHex.Location = new Point(20, 0);
            this.txtHex.Margin = new Padding(4, 3, 4, 3);
            this.txtHex.MaximumSize = new Size(80, 28);
            this.txtHex.MaxLength = 7;
            this.txtHex.Name = "txtHex";
            this.txtHex.Size = new Size(80, 28);
            this.txtHex.StaticFontSize = 11F;
            this.txtHex.TabIndex = 1;
            //
            // lblHex
            //
            this.lblHex.Location = new Point(2, 2);
            this.lblHex.Margin = new Padding(4, 0, 4, 0);
            this.lblHex.Name = "lblHex";
            this.lblHex.Size = new Size(22, 17);
            this.lblHex.StaticFontSize = 9F;
            this.lblHex.TabIndex = 0;
            this.lblHex.Text = "#";
            //
            // radioBlue
            //
            this.radioBlue.Location = new Point(4, 93);
            this.radioBlue.Margin = new Padding(4, 3, 4, 3);
            this.radioBlue.Name = "radioBlue";
            this.radioBlue.Size = new Size(45, 19);
            this.radioBlue.StaticFontSize = 9F;
            this.radioBlue.TabIndex = 4;
            this.radioBlue.TabStop = true;
            this.radioBlue.Text = "B:";
            //
            // radioGreen
            //
            this.radioGreen.Location = new Point(4, 65);
            this.radioGreen.Margin = new Padding(4, 3, 4, 3);
            this.radioGreen.Name = "radioGreen";
            this.radioGreen.Size = new Size(45, 19);
            this.radioGreen.StaticFontSize = 9F;
            this.radioGreen.TabIndex = 3;
            this.radioGreen.TabStop = true;
            this.radioGreen.Text = "G:";
            //
            // radioRed
            //
            this.radioRed.Location = new Point(4, 37);
            this.radioRed.Margin = new Padding(4, 3, 4, 3);
            this.radioRed.Name = "radioRed";
            this.radioRed.Size = new Size(45, 19);
            this.radioRed.StaticFontSize = 9F;
            this.radioRed.TabIndex = 2;
            this.radioRed.TabStop = true;
            this.radioRed.Text = "R:";
            //
            // radioBrightness
            //
            this.radioBrightness.Location = new Point(4, 188);
            this.radioBrightness.Margin = new Padding(4, 3, 4, 3);
            this.radioBrightness.Name = "radioBrightness";
            this.radioBrightness.Size = new Size(45, 19);
            this.radioBrightness.StaticFontSize = 9F;
            this.radioBrightness.TabIndex = 7;
            this.radioBrightness.TabStop = true;
            this.radioBrightness.Text = "B:";
            //
            // radioSaturation
            //
            this.radioSaturation.Location = new Point(4, 160);
            this.radioSaturation.Margin = new Padding(4, 3, 4, 3);
            this.radioSaturation.Name = "radioSaturation";
            this.radioSaturation.Size = new Size(45, 19);
            this.radioSaturation.StaticFontSize = 9F;
            this.radioSaturation.TabIndex = 6;
            this.radioSaturation.TabStop = true;
            this.radioSaturation.Text = "S:";
            //
            // radioHue
            //
            this.radioHue.Location = new Point(4, 132);
            this.radioHue.Margin = new Padding(4, 3, 4, 3);
            this.radioHue.Name = "radioHue";
            this.radioHue.Size = new Size(45, 19);
            this.radioHue.StaticFontSize = 9F;
            this.radioHue.TabIndex = 5;
            this.radioHue.TabStop = true;
            this.radioHue.Text = "H:";
            //
            // lblBrightnessSymbol
            //
            this.lblBrightnessSymbol.Location = new Point(103, 190);
            this.lblBrightnessSymbol.Margin = new Padding(0);
            this.lblBrightnessSymbol.MaximumSize = new Size(18, 18);
            this.lblBrightnessSymbol.Name = "lblBrightnessSymbol";
            this.lblBrightnessSymbol.Size = new Size(18, 18);
            this.lblBrightnessSymbol.StaticFontSize = 10F;
            this.lblBrightnessSymbol.TabIndex = 17;
            this.lblBrightnessSymbol.Text = "%";
            //
            // lblSaturationSymbol
            //
            this.lblSaturationSymbol.Location = new Point(103, 162);
            this.lblSaturationSymbol.Margin = new Padding(0);
            this.lblSaturationSymbol.MaximumSize = new Size(18, 18);
            this.lblSaturationSymbol.Name = "lblSaturationSymbol";
            this.lblSaturationSymbol.Size = new Size(18, 18);
            this.lblSaturationSymbol.StaticFontSize = 10F;
            this.lblSaturationSymbol.TabIndex = 16;
            this.lblSaturationSymbol.Text = "%";
            //
            // lblHueSymbol
            //
            this.lblHueSymbol.Location = new Point(103, 133);
            this.lblHueSymbol.Margin = new Padding(0);
            this.lblHueSymbol.MaximumSize = new Size(18, 18);
            this.lblHueSymbol.Name = "lblHueSymbol";
            this.lblHueSymbol.Size = new Size(18, 18);
            this.lblHueSymbol.StaticFontSize = 11F;
            this.lblHueSymbol.TabIndex = 15;
            this.lblHueSymbol.Text = "°";
            //
            // txtBlue
            //
            this.txtBlue.AutoSize = false;
            this.txtBlue.Location = new Point(51, 91);
            this.txtBlue.Margin = new Padding(4, 3, 4, 3);
            this.txtBlue.MaximumSize = new Size(49, 28);
            this.txtBlue.MaxLength = 4;
            this.txtBlue.Name = "txtBlue";
            this.txtBlue.Size = new Size(49, 28);
            this.txtBlue.StaticFontSize = 11F;
            this.txtBlue.TabIndex = 10;
            //
            // txtGreen
            //
            this.txtGreen.AutoSize = false;
            this.txtGreen.Location = new Point(51, 63);
            this.txtGreen.Margin = new Padding(4, 3, 4, 3);
            this.txtGreen.MaximumSize = new Size(49, 28);
            this.txtGreen.MaxLength = 4;
            this.txtGreen.Name = "txtGreen";
            this.txtGreen.Size = new Size(49, 28);
            this.txtGreen.StaticFontSize = 11F;
            this.txtGreen.TabIndex = 9;
            //
            // txtRed
            //
            this.txtRed.AutoSize = false;
            this.txtRed.Location = new Point(51, 35);
            this.txtRed.Margin = new Padding(4, 3, 4, 3);
            this.txtRed.MaximumSize = new Size(49, 28);
            this.txtRed.MaxLength = 4;
            this.txtRed.Name = "txtRed";
            this.txtRed.Size = new Size(49, 28);
            this.txtRed.StaticFontSize = 11F;
            this.txtRed.TabIndex = 8;
            //
            // txtBrightness
            //
            this.txtBrightness.AutoSize = false;
            this.txtBrightness.Location = new Point(51, 186);
            this.txtBrightness.Margin = new Padding(4, 3, 4, 3);
            this.txtBrightness.MaximumSize = new Size(49, 28);
            this.txtBrightness.MaxLength = 4;
            this.txtBrightness.Name = "txtBrightness";
            this.txtBrightness.Size = new Size(49, 28);
            this.txtBrightness.StaticFontSize = 11F;
            this.txtBrightness.TabIndex = 13;
            //
            // txtSaturation
            //
            this.txtSaturation.AutoSize = false;
            this.txtSaturation.Location = new Point(51, 158);
            this.txtSaturation.Margin = new Padding(4, 3, 4, 3);
            this.txtSaturation.MaximumSize = new Size(49, 28);
            this.txtSaturation.MaxLength = 4;
            this.txtSaturation.Name = "txtSaturation";
            this.txtSaturation.Size = new Size(49, 28);
            this.txtSaturation.StaticFontSize = 11F;
            this.txtSaturation.TabIndex = 12;
            //
            // txtHue
            //
            this.txtHue.AutoSize = false;
            this.txtHue.Location = new Point(51, 130);
            this.txtHue.Margin = new Padding(4, 3, 4, 3);
            this.txtHue.MaximumSize = new Size(49, 28);
            this.txtHue.MaxLength = 4;
            this.txtHue.Name = "txtHue";
            this.txtHue.Size = new Size(49, 28);
            this.txtHue.StaticFontSize = 11F;
            this.txtHue.TabIndex = 11;
            //
            // oldColor
            //
            this.oldColor.BackColor = Color.Silver;
            this.oldColor.Location = new Point(34, 261);
            this.oldColor.Margin = new Padding(4, 0, 4, 0);
            this.oldColor.Name = "oldColor";
            this.oldColor.Size = new Size(68, 37);
            this.oldColor.TabIndex = 19;
            //
            // newColor
            //
            this.newColor.BackColor = Color.White;
            this.newColor.Location = new Point(34, 219);
            this.newColor.Margin = new Padding(4, 0, 4, 0);
            this.newColor.Name = "newColor";
            this.newColor.Size = new Size(68, 37);
            this.newColor.TabIndex = 18;
            //
            // newOldContainer
            //
            this.newOldContainer.BackColor = Color.Black;
            this.newOldContainer.BorderStyle = BorderStyle.FixedSingle;
            this.newOldContainer.Location = new Point(4, 220);
            this.newOldContainer.Margin = new Padding(4, 3, 4, 3);
            this.newOldContainer.Name = "newOldContainer";
            this.newOldContainer.Size = new Size(96, 78);
            this.newOldContainer.TabIndex = 35;
            this.newOldContainer.TabStop = false;
            //
            // ColorTextFields
            //
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.txtHex);
            this.Controls.Add(this.lblHex);
            this.Controls.Add(this.radioBlue);
            this.Controls.Add(this.radioGreen);
            this.Controls.Add(this.radioRed);
            this.Controls.Add(this.radioBrightness);
            this.Controls.Add(this.radioSaturation);
            this.Controls.Add(this.radioHue);
            this.Controls.Add(this.txtBlue);
            this.Controls.Add(this.txtGreen);
            this.Controls.Add(this.txtRed);
            this.Controls.Add(this.txtBrightness);
            this.Controls.Add(this.txtSaturation);
            this.Controls.Add(this.txtHue);
            this.Controls.Add(this.oldColor);
            this.Controls.Add(this.newColor);
            this.Controls.Add(this.newOldContainer);
            this.Controls.Add(this.lblBrightnessSymbol);
            this.Controls.Add(this.lblSaturationSymbol);
            this.Controls.Add(this.lblHueSymbol);
            this.Margin = new Padding(4, 3, 4, 3);
            this.MinimumSize = new Size(113, 300);
            this.Name = "ColorTextFields";
            this.Size = new Size(123, 300);
            ((ISupportInitialize)this.newOldContainer).EndInit();
            this.ResumeLayout(false);
        }
    }
}
