using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using CalnoVia.Genealogy.Forms;
using CalnoVia.Properties;
using CalnoVia.Utility;
using GedSite;
using Xunit;

namespace GedcomPublisher.Tests;

public class ProjectFileTests
{
	[Fact]
	public void OldProjectFileIsConvertedToTheCurrentVersion()
	{
		var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".gpfile");
		File.WriteAllText(path, """
			<p version="1.0.0">
				<p k="names.name-links" v="first-reference" />
				<p k="pe-item-tag-set-list">
					<p k="item.title" v="Events" />
					<p k="item.tag-filter-type" v="bmdb-only" />
				</p>
				<p k="critera-person-last-edited" />
			</p>
			""");
		var file = new PropertyFile(new PropertyDefinitions());
		file.Load(path);
		File.Delete(path);

		Assert.True(new GedPubFileConverter(file).Convert() > 0);

		Assert.Equal("all-references", file.GetValueString("names.name-links"));
		Assert.NotNull(file.GetValueElement("criteria-person-last-edited"));
		var tagSet = file.GetValueElement("pe-item-tag-set-list");
		Assert.Null(tagSet.SelectSingleNode("p[@k='item.tag-filter-type']"));
		Assert.Equal(5, tagSet.SelectNodes("p[@k='criteria-tree-events']/p[@k='criteria-and-or']/p[@k='criteria-event-group']").Count);
	}

	// another change pending, a title typed in the panel and Ctrl+S pressed at once (a key of the X server): the project file gets both;
	// then Tab goes down to the next row
	[Fact]
	public void ValueTypedInThePanelIsSavedByTheShortcutAndTabGoesToTheRowBelow()
	{
		var project = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".gpfile");
		File.Copy(Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Templates", "new.gpfile"), project);
		using var form = new FormMain();
		typeof(FormMain).GetField("_startup", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, new Startup(["GedcomPublisher.exe", project]));
		// the one-time question on update checks answered at an earlier start
		GedcomPublisher.Properties.Settings.Default.upgrade_query_set = true;
		// the licence form that the window shows first: Continue Unregistered
		EventHandler unregistered = (s, e) => Application.OpenForms.OfType<FormLicense>().FirstOrDefault()?.CancelButton.PerformClick();
		Application.Idle += unregistered;
		form.Show();
		Application.Idle -= unregistered;
		var panel = (PropertiesControl)typeof(FormBase).GetField("_psc", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(form)!;
		TextBox box = panel.GetControlByKey("main.site-title").Controls.Cast<Control>().SelectMany(row => row.Controls.Cast<Control>()).SelectMany(flat => flat.Controls.OfType<TextBox>()).Single();
		for (var clock = Stopwatch.StartNew(); !box.Focused && clock.ElapsedMilliseconds < 5000;)
		{
			box.Focus();
			Application.DoEvents();
		}
		panel.SetPropertyValue("main.site-subtitle", "Committed Subtitle");
		box.Text = "Typed Title";

		// the keys run through the program's message loop, as at a user's keyboard
		using var keys = Process.Start(new ProcessStartInfo("xdotool", $"windowfocus --sync {form.Handle} key ctrl+s Tab") { UseShellExecute = false });
		var loop = new ApplicationContext();
		var waited = Stopwatch.StartNew();
		using var timer = new System.Windows.Forms.Timer { Interval = 50, Enabled = true };
		timer.Tick += (s, e) =>
		{
			// the last key, Tab, has reached the program (or it never will)
			if (keys.HasExited && (panel.GetControlByKey("main.site-subtitle").ContainsFocus || waited.ElapsedMilliseconds > 10000))
			{
				timer.Stop();
				loop.ExitThread();
			}
		};
		Application.Run(loop);

		var saved = new PropertyFile(new PropertyDefinitions());
		saved.Load(project);
		Assert.Equal("Typed Title", saved.GetValueString("main.site-title"));
		Assert.Equal("Committed Subtitle", saved.GetValueString("main.site-subtitle"));
		Assert.True(panel.GetControlByKey("main.site-subtitle").ContainsFocus);
	}
}
