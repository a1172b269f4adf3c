using FlatCake.Colors;
using CalnoVia.Colors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FlatCake.Controls;

public class FormColorEditor : Form
{
	#region Fields
	bool colorInitialized;
	string? colorHex;
	bool showThemePalette;
	#endregion

	//-------------------------------------//

	#region Constructor
	public FormColorEditor()
	{
		FlatOptions.Options.SetInitialMode(FlatCake.Native.Windows.GetColorMode(false) == 0 ? FlatMode.Dark : FlatMode.Light);
		InitializeComponent();
		buttonOK.Click += ButtonOK_Click;
		buttonCancel.Click += ButtonCancel_Click;
		colorGridSlider.Axis = ColorAxis.Hue;
		colorGridSlider.RGB = Color.FromArgb(128, 128, 0);
		colorTextFields.Axis = colorGridSlider.Axis;
		colorTextFields.InitialColor = colorGridSlider.RGB;
		colorGridSlider.SelectionChanged += ColorGridSlider_SelectionChanged;
		colorTextFields.SelectionChanged += ColorTextFields_SelectionChanged;
		colorTextFields.AxisChanged += ColorTextFields_AxisChanged;
		buttonGeneralPalette.ColorsNeeded += ButtonGeneralPalette_ColorsNeeded;
		buttonGeneralPalette.ColorSelected += ButtonPalette_ColorSelected;
		buttonThemePalette.ColorsNeeded += ButtonThemePalette_ColorsNeeded;
		buttonThemePalette.ColorSelected += ButtonPalette_ColorSelected;
		FlatOptions.Options.Changed += FlatCake_Changed;
		UpdateFontsAndColors();
	}

	void FlatCake_Changed(object? sender, EventArgs e)
	{
		UpdateFontsAndColors();
	}

	void UpdateFontsAndColors()
	{
		FlatOptions.Options.SetWindowMode(this);
		Refresh();
	}
	#endregion

	//-------------------------------------//

	#region Events
	public event EventHandler<EventArgs>? GeneralColorsNeeded;
	public event EventHandler<EventArgs>? ThemeColorsNeeded;
	#endregion

	//-------------------------------------//

	#region Properties
	/// <summary>
	/// Gets the form back color for the current mode.
	/// </summary>
	[Browsable(false)]
	public override Color BackColor => FlatPaint.FormColor.BackColor(FlatOptions.Options.Mode);

	/// <summary>
	/// Gets/sets Color hex value.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string? ColorHex
	{
		get => colorHex;
		set
		{
			colorHex = value;
			ColorName = value;
			if(value != null)
			{
				SetColorByText(value);
			}
        }
	}

	/// <summary>
	/// Keeps the old color name.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string? ColorName { get; set; }

	/// <summary>
	/// Get/sets whether to show or hide the theme palette.
	/// </summary>
	[DefaultValue(false)]
	public bool ShowThemePalette
	{
		get => showThemePalette;
        set
		{
			showThemePalette = value;
			buttonThemePalette.Visible		= value;
			lblThemePalette.Visible			= value;
        }
    }

	ColorPropertyText colourPropertyText = new();

	/// <summary>
	/// Gets/sets the ColourPropertyText which contains all the display text
	/// for the control.
	/// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public ColorPropertyText ColorPropertyText
	{
		get => colourPropertyText;
        set
		{
			colourPropertyText = value;
			Text = value.ColorEditorTitle;
			buttonOK.Text = value.OkButtonText;
			buttonCancel.Text = value.CancelButtonText;
			lblGeneralPalette.Text = value.GeneralPaletteLabel + ":";
			toolTip1.SetToolTip(buttonGeneralPalette, value.GeneralPaletteTip);
			lblThemePalette.Text = value.ThemePaletteLabel + ":";
			toolTip1.SetToolTip(buttonThemePalette, value.ThemePaletteTip);
			colorTextFields.ColorPropertyText = value;
        }
    }
	#endregion

	//-------------------------------------//

	#region Event Handlers
	/// <summary>
	/// Fires when a color is selected in a Color Palette button.
	/// </summary>
	/// <param name="sender">Object sender</param>
	/// <param name="e">EventArgs</param>
	void ButtonPalette_ColorSelected(object? sender, EventArgs e)
	{
		if(sender is ColorPaletteButton button)
		{
			ColorHex = button.ColorHex;
			ColorName = button.ColorName;
		}
    }

	/// <summary>
	/// Fires when the user clicks the Theme Color Palette button.
	/// </summary>
	/// <param name="sender">Object sender</param>
	/// <param name="e">EventArgs</param>
	void ButtonThemePalette_ColorsNeeded(object? sender, EventArgs e)
	{
		ThemeColorsNeeded?.Invoke(sender, e);
	}

	/// <summary>
	/// Fires when the user clicks the General Color Palette button.
	/// </summary>
	/// <param name="sender">Object sender</param>
	/// <param name="e">EventArgs</param>
	void ButtonGeneralPalette_ColorsNeeded(object? sender, EventArgs e)
	{
		GeneralColorsNeeded?.Invoke(sender, e);
	}
	#endregion

	//-------------------------------------//

	#region Methods
	/// <summary>
	/// Handles the setting of the color grid slider when a string value is provided.
	/// </summary>
	/// <param name="value">String value of a hex color or CSS color name.</param>
	void SetColorByText(string value)
	{
        if (!string.IsNullOrEmpty(value))
        {
            var hex = CssColor.ColorValue(value);
            colorGridSlider.RGB = CssColor.HexToColor(hex);
            if (colorInitialized)
            {
                colorTextFields.RGB = colorGridSlider.RGB;
            }
            else
            {
                colorTextFields.InitialColor = colorGridSlider.RGB;
                colorInitialized = true;
            }
        }
    }
	#endregion

	//-------------------------------------//

	#region Dialog Button Event Handlers
	/// <summary>
	/// Closes the Color Editor and accepts the current color.
	/// </summary>
	/// <param name="sender">Object sender</param>
	/// <param name="e">EventArgs</param>
	void ButtonOK_Click(object? sender, EventArgs e)
	{
		DialogResult = DialogResult.OK;
    }

	/// <summary>
	/// Cancels the Color Editor and disregards any changes made to the current color.
	/// </summary>
	/// <param name="sender">Object sender</param>
	/// <param name="e">EventArgs</param>
	void ButtonCancel_Click(object? sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
    }
	#endregion

	//-------------------------------------//

	#region ColorTextFields Event Handlers
	/// <summary>
	/// Updates the gridSlider when a color space is chosen in colorTextFields.
	/// </summary>
	/// <param name="sender">Object sender</param>
	/// <param name="e">ColorAxisChangedEventArgs</param>
	void ColorTextFields_AxisChanged(object? sender, ColorAxisChangedEventArgs e)
	{
		colorGridSlider.Axis = e.Axis;
	}

	/// <summary>
	/// Updates color when a value is entered in one of colorTextFields.
	/// </summary>
	/// <param name="sender">Object sender</param>
	/// <param name="e">ColorControlChangedEventArgs</param>
	void ColorTextFields_SelectionChanged(object? sender, ColorControlChangedEventArgs e)
	{
		colorGridSlider.RGB = e.RGB;
		ColorHex = colorGridSlider.RGB.ToHex();
	}
	#endregion

	//-------------------------------------//

	#region ColorGridSlider Event Handlers
	/// <summary>
	/// Updates colorTextFields when a color is selected in gridSlider.
	/// </summary>
	/// <param name="sender">Object sender</param>
	/// <param name="e">ColorControlChangedEventArgs</param>
	void ColorGridSlider_SelectionChanged(object? sender, ColorControlChangedEventArgs e)
	{
        colorTextFields.RGB = e.RGB;
		ColorHex = colorTextFields.RGB.ToHex();
    }
	#endregion

	//-------------------------------------//

	#region Load
	void RadColorEditorForm_Load(object? sender, EventArgs e)
	{
		colorTextFields.Focus();
    }
    #endregion

    #region Dispose
    protected override void Dispose(bool disposing)
    {
		if (disposing && components != null)
		{
			components.Dispose();
		}
		if(disposing)
		{
            FlatOptions.Options.Changed -= FlatCake_Changed;
        }
        base.Dispose(disposing);
    }
	#endregion

	//-------------------------------------//

	#region Windows Form Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		ColorPropertyText colorPropertyText1 = new ColorPropertyText();
		buttonOK = new FlatButton();
		buttonCancel = new FlatButton();
		buttonGeneralPalette = new ColorPaletteButton();
		buttonThemePalette = new ColorPaletteButton();
		colorGridSlider = new ColorGridSlider();
		colorTextFields = new ColorTextFields();
		toolTip1 = new ToolTip(components);
		lblGeneralPalette = new FlatLabel();
		lblThemePalette = new FlatLabel();
		SuspendLayout();
		// 
		// buttonOK
		// 
		buttonOK.Highlight = false;
		buttonOK.Location = new Point(438, 231);
		buttonOK.Margin = new Padding(4, 3, 4, 3);
		buttonOK.Name = "buttonOK";
		buttonOK.Size = new Size(125, 36);
		buttonOK.TabIndex = 5;
		buttonOK.Text = "OK";
		// 
		// buttonCancel
		// 
		buttonCancel.DialogResult = DialogResult.Cancel;
		buttonCancel.Highlight = false;
		buttonCancel.Location = new Point(438, 272);
		buttonCancel.Margin = new Padding(4, 3, 4, 3);
		buttonCancel.Name = "buttonCancel";
		buttonCancel.Size = new Size(125, 36);
		buttonCancel.TabIndex = 6;
		buttonCancel.Text = "Cancel";
		// 
		// buttonGeneralPalette
		// 
		buttonGeneralPalette.Location = new Point(476, 30);
		buttonGeneralPalette.Margin = new Padding(0);
		buttonGeneralPalette.MaximumSize = new Size(34, 24);
		buttonGeneralPalette.MinimumSize = new Size(34, 24);
		buttonGeneralPalette.Name = "buttonGeneralPalette";
		buttonGeneralPalette.Size = new Size(34, 24);
		buttonGeneralPalette.TabIndex = 2;
		// 
		// buttonThemePalette
		// 
		buttonThemePalette.Location = new Point(476, 105);
		buttonThemePalette.Margin = new Padding(0);
		buttonThemePalette.MaximumSize = new Size(34, 24);
		buttonThemePalette.MinimumSize = new Size(34, 24);
		buttonThemePalette.Name = "buttonThemePalette";
		buttonThemePalette.Size = new Size(34, 24);
		buttonThemePalette.TabIndex = 4;
		buttonThemePalette.Visible = false;
		// 
		// colorGridSlider
		// 
		colorGridSlider.Axis = CalnoVia.Colors.ColorAxis.Red;
		colorGridSlider.Location = new Point(9, 7);
		colorGridSlider.Margin = new Padding(5, 3, 5, 3);
		colorGridSlider.Name = "colorGridSlider";
		colorGridSlider.RGB = Color.Empty;
		colorGridSlider.Size = new Size(348, 309);
		colorGridSlider.TabIndex = 7;
		// 
		// colorTextFields
		// 
		colorTextFields.Axis = CalnoVia.Colors.ColorAxis.Hue;
		colorPropertyText1.CancelButtonText = "Cancel";
		colorPropertyText1.ColorBoxTip = "";
		colorPropertyText1.ColorEditorTitle = "Color Editor";
		colorPropertyText1.CurrentColorTip = "";
		colorPropertyText1.GeneralPaletteLabel = "General Palette";
		colorPropertyText1.GeneralPaletteTip = "";
		colorPropertyText1.LabelTip = "";
		colorPropertyText1.NewColorTip = "";
		colorPropertyText1.OkButtonText = "OK";
		colorPropertyText1.ThemePaletteLabel = "Theme Palette";
		colorPropertyText1.ThemePaletteTip = "";
		colorTextFields.ColorPropertyText = colorPropertyText1;
		colorTextFields.InitialColor = Color.Silver;
		colorTextFields.Location = new Point(318, 10);
		colorTextFields.Margin = new Padding(5, 3, 5, 3);
		colorTextFields.MinimumSize = new Size(113, 300);
		colorTextFields.Name = "colorTextFields";
		colorTextFields.RGB = Color.Empty;
		colorTextFields.Size = new Size(134, 300);
		colorTextFields.TabIndex = 0;
		// 
		// lblGeneralPalette
		// 
		lblGeneralPalette.Location = new Point(434, 10);
		lblGeneralPalette.Margin = new Padding(4, 0, 4, 0);
		lblGeneralPalette.Name = "lblGeneralPalette";
		lblGeneralPalette.Size = new Size(128, 18);
		lblGeneralPalette.StaticFontSize = 10F;
		lblGeneralPalette.TabIndex = 1;
		lblGeneralPalette.Tag = "10";
		lblGeneralPalette.Text = "General Palette:";
		lblGeneralPalette.TextAlign = ContentAlignment.MiddleCenter;
		// 
		// lblThemePalette
		// 
		lblThemePalette.Location = new Point(434, 84);
		lblThemePalette.Margin = new Padding(4, 0, 4, 0);
		lblThemePalette.Name = "lblThemePalette";
		lblThemePalette.Size = new Size(128, 18);
		lblThemePalette.StaticFontSize = 10F;
		lblThemePalette.TabIndex = 3;
		lblThemePalette.Tag = "10";
		lblThemePalette.Text = "Theme Palette:";
		lblThemePalette.TextAlign = ContentAlignment.MiddleCenter;
		// 
		// FormColorEditor
		// 
		AcceptButton = buttonOK;
		AutoScaleDimensions = new SizeF(7F, 15F);
		CancelButton = buttonCancel;
		ClientSize = new Size(568, 315);
		Controls.Add(lblThemePalette);
		Controls.Add(lblGeneralPalette);
		Controls.Add(buttonThemePalette);
		Controls.Add(buttonGeneralPalette);
		Controls.Add(buttonCancel);
		Controls.Add(buttonOK);
		Controls.Add(colorTextFields);
		Controls.Add(colorGridSlider);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		Margin = new Padding(4, 3, 4, 3);
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "FormColorEditor";
		StartPosition = FormStartPosition.CenterParent;
		Text = "Color Editor";
		Load += RadColorEditorForm_Load;
		ResumeLayout(false);
	}

	System.ComponentModel.IContainer? components;
	ColorGridSlider colorGridSlider = null!;
	ColorTextFields colorTextFields = null!;
	FlatButton buttonOK = null!;
	FlatButton buttonCancel = null!;
	ColorPaletteButton buttonGeneralPalette = null!;
	ColorPaletteButton buttonThemePalette = null!;
	ToolTip toolTip1 = null!;
	FlatLabel lblGeneralPalette = null!;
	FlatLabel lblThemePalette = null!;
	#endregion

	//-------------------------------------//
}
