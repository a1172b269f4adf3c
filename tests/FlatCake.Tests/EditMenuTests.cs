/*
 * An Edit menu with six commands is joined to an EditMenuManager and run against the focused
 * control of a shown form. Each command's menu item is kept in items, and the handlers registered
 * for TextBoxBase and ComboBox decide what is enabled and carry out the commands. Click and
 * Enabled both open the drop-down first, because opening it refreshes the items. The tests use the
 * system clipboard, so parallel runs are turned off.
 */
using CalnoVia.Menus;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FlatCake.Tests;

/// <summary>
/// An Edit menu joined to an EditMenuManager as the program joins it, run on the focused control of
/// a shown form.
/// </summary>
public sealed class EditMenuTests : IDisposable
{
	/// <summary>
	/// This order is also the order in which Enabled lists the enabled commands.
	/// </summary>
	private static readonly EditMenuCommand[] Commands =
	[
		EditMenuCommand.Undo, EditMenuCommand.Cut, EditMenuCommand.Copy, EditMenuCommand.Paste,
		EditMenuCommand.Delete, EditMenuCommand.SelectAll,
	];

	private readonly Form form = new();
	private readonly ToolStripMenuItem edit = new("Edit");
	private readonly EditMenuManager manager;
	private readonly Dictionary<EditMenuCommand, ToolStripMenuItem> items = [];

	public EditMenuTests()
	{
		form.MainMenuStrip = new MenuStrip();
		form.MainMenuStrip.Items.Add(edit);
		form.Controls.Add(form.MainMenuStrip);
		manager = new EditMenuManager(new WFEditMenu(edit));
		foreach (var command in Commands)
		{
			items[command] = new ToolStripMenuItem(command.ToString());
			edit.DropDownItems.Add(items[command]);
			manager.AddMenuItem(new WFEditMenuItem(items[command], command));
		}
		// The handler is chosen by control type, so TextBoxBase also covers TextBox.
		manager.AddControlHandler(typeof(TextBoxBase), new TextBoxBaseHandler());
		manager.AddControlHandler(typeof(ComboBox), new ComboBoxHandler());
	}

	public void Dispose() => form.Dispose();

	/// <summary>
	/// The form is shown after the control is added, and DoEvents lets the focus change take effect
	/// before any menu is opened.
	/// </summary>
	private T Focus<T>(T control) where T : Control
	{
		form.Controls.Add(control);
		form.Show();
		control.Focus();
		Application.DoEvents();
		return control;
	}

	// Opening the menu updates the items, as in the program; a disabled item does not click.
	private void Click(EditMenuCommand command)
	{
		edit.ShowDropDown();
		items[command].PerformClick();
		edit.HideDropDown();
	}

	private string Enabled()
	{
		edit.ShowDropDown();
		edit.HideDropDown();
		// Returns the enabled commands' names joined by spaces in Commands order, for example "Cut
		// Copy Delete SelectAll".
		return string.Join(" ", Commands.Where(c => items[c].Enabled));
	}

	[Fact]
	public void CommandsRunOnTheFocusedTextBox()
	{
		var textBox = Focus(new TextBox { Text = "hello world" });
		// Clearing the undo buffer and the clipboard disables Undo and Paste, and selecting
		// "hello" enables Cut, Copy and Delete.
		textBox.ClearUndo();
		textBox.Select(0, 5);
		Clipboard.Clear();
		Assert.Equal("Cut Copy Delete SelectAll", Enabled());

		Click(EditMenuCommand.Cut);
		Assert.Equal(" world", textBox.Text);
		Assert.Equal("hello", Clipboard.GetText());
		Assert.Contains("Undo", Enabled());
		Assert.Contains("Paste", Enabled());

		Click(EditMenuCommand.Undo);
		Assert.Equal("hello world", textBox.Text);

		Click(EditMenuCommand.SelectAll);
		Assert.Equal(11, textBox.SelectionLength);
		Click(EditMenuCommand.Copy);
		Assert.Equal("hello world", Clipboard.GetText());
		// Putting the caret at index 11, the end of the text, makes Paste append the copied text.
		textBox.Select(11, 0);
		Click(EditMenuCommand.Paste);
		Assert.Equal("hello worldhello world", textBox.Text);
	}

	[Fact]
	public void DropDownListEnablesCopyOnly()
	{
		// A drop-down list has no editable text, so only Copy is enabled even with text on the
		// clipboard, and it copies the selected item "Bob".
		var comboBox = Focus(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
		comboBox.Items.AddRange(["Ann", "Bob"]);
		comboBox.SelectedIndex = 1;
		Clipboard.SetText("text to paste");

		Assert.Equal("Copy", Enabled());
		Click(EditMenuCommand.Copy);
		Assert.Equal("Bob", Clipboard.GetText());
	}
}
