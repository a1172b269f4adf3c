/*
 * The shared FlatOptions.Options look is checked here: mode changes raise Changed and repaint a
 * button, a tab control without pages paints its background, an initial mode gives way to a mode
 * already set, and a palette menu item reports the colour clicked. The fields capture the shared
 * Mode and Color when the instance is created, and Dispose restores them so the other tests see
 * the original look.
 */
using System.Reflection;
using FlatCake.Colors;
using FlatCake.Controls;
using FlatCake.Menu;
using Xunit;

namespace FlatCake.Tests;

/// <summary>
/// The shared look in FlatOptions, as the controls and the program's theme menu use it.
/// </summary>
public sealed class FlatCakeTests : IDisposable
{
	private readonly FlatMode mode = FlatOptions.Options.Mode;
	private readonly FlatCakeColor color = FlatOptions.Options.Color;

	public void Dispose()
	{
		FlatOptions.Options.Mode = mode;
		FlatOptions.Options.Color = color;
	}

	private static Color BackgroundOf(Control control)
	{
		// The control is drawn to an off-screen bitmap, and the pixel sampled is 3 rows down at
		// the horizontal middle.
		using var bitmap = new Bitmap(control.Width, control.Height);
		control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
		return bitmap.GetPixel(control.Width / 2, 3);
	}

	[Fact]
	public void ChangingTheModeRaisesChangedAndRepaintsAButton()
	{
		FlatOptions.Options.Color = FlatCakeColor.Black;
		FlatOptions.Options.Mode = FlatMode.Day;
		using var button = new FlatButton { Size = new Size(80, 30) };
		var changes = 0;
		EventHandler counter = (_, _) => changes++;
		FlatOptions.Options.Changed += counter;

		var day = BackgroundOf(button);
		FlatOptions.Options.Mode = FlatMode.Night;
		// The assertions show one Changed for the two assignments and the button repainting with
		// the new background once the mode changes.
		FlatOptions.Options.Mode = FlatMode.Dark;
		var night = BackgroundOf(button);
		FlatOptions.Options.Changed -= counter;

		Assert.Equal(1, changes);
		Assert.Equal(Color.FromArgb(0x33, 0x33, 0x33).ToArgb(), day.ToArgb());
		Assert.Equal(Color.Black.ToArgb(), night.ToArgb());
	}

	[Fact]
	public void ATabControlWithoutPagesPaintsItsBackground()
	{
		FlatOptions.Options.Mode = FlatMode.Dark;
		using var tabs = new FlatTabControl { Size = new Size(80, 30) };
		Assert.Equal(Color.FromArgb(0x33, 0x33, 0x33).ToArgb(), BackgroundOf(tabs).ToArgb());
	}

	[Fact]
	public void SetInitialModeGivesWayToAChosenMode()
	{
		FlatOptions.Options.Mode = FlatMode.Night;
		// A mode is already set, so the initial mode is ignored; setting Night reads back as Dark.
		FlatOptions.Options.SetInitialMode(FlatMode.Light);
		Assert.Equal(FlatMode.Dark, FlatOptions.Options.Mode);
	}

	[Fact]
	public void PaletteMenuItemRaisesTheColourPicked()
	{
		using var parent = new ToolStripMenuItem("View");
		var item = new PaletteMenuItem(parent, "User Interface Color", new PaletteItemHandlers());
		item.Palette.AddColor(Color.Red, "Red");
		item.Palette.AddColor(Color.Teal, "Teal");
		// With two columns both swatches sit on one row, so a point at three quarters of the width
		// is the middle of the second one.
		item.Palette.Columns = 2;
		(object? Sender, ColorPaletteEntry? Entry) picked = default;
		item.ColorSelected += (sender, entry) => picked = (sender, entry);

		// A click on the middle of the second swatch of the row.
		var secondSwatch = new Point(item.Palette.Width * 3 / 4, item.Palette.Height / 2);
		// OnMouseClick is protected, so it is called through reflection to simulate a click
		// without a real mouse.
		typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)!
			.Invoke(item.Palette, [new MouseEventArgs(MouseButtons.Left, 1, secondSwatch.X, secondSwatch.Y, 0)]);

		Assert.Same(item, picked.Sender);
		Assert.Equal(Color.Teal, picked.Entry!.Color);
		// The palette's name is the item's label with its spaces removed.
		Assert.Equal("UserInterfaceColor", item.Palette.Name);
	}
}
