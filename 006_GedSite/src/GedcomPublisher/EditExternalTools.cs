/*
 * Opens the user-scope external tools file in the property file editor, with the original file
 * path shown in the window title. It then calls the preparer's CleanUp, passing whether the dialog
 * ended with OK.
 */
using System.Windows.Forms;
using GedcomPublisher;
using GedSite;
using CalnoVia.Properties;
using CalnoVia.PropertyControls;

namespace GedcomPublisher
{
	internal sealed class EditExternalTools
	{
		private readonly PropertiesContext _pc;

		public EditExternalTools(PropertiesContext propertiesContext)
		{
			_pc = propertiesContext;
		}

		public DialogResult Edit()
		{
			var preparer = new GedPubToolsFilePreparer(_pc, Properties.Settings.Default.ui_language);
			string filePath = preparer.GetFile(ExternalPropertyFileScope.User);

			var editor = new ExternalPropertyFileEditor(_pc, new ExternalXmlFile(filePath))
			{
				WindowTitleSuffix = preparer.OriginalFilePath
			};

			DialogResult result = editor.Show();

			preparer.CleanUp(result == DialogResult.OK);

			return result;
		}
	}
}
