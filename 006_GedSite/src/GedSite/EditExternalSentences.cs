/*
 * Opens the external-file editor on a sentence tag file prepared for the site's language. The file
 * is looked up under the application's Languages folder and the database's folder, and the
 * preparer is told afterwards whether the user accepted the edit.
 */
using CalnoVia.Genealogy;
using CalnoVia.PropertyControls;
using CalnoVia.Properties;
using CalnoVia.Utility;
using System.IO;
using System.Windows.Forms;

namespace GedSite;


internal sealed class EditExternalSentences
{
    private readonly PropertiesContext _pc;

    public EditExternalSentences(PropertiesContext propertiesContext)
    {
        _pc = propertiesContext;
    }

    public DialogResult Edit(ExternalPropertyFileScope scope)
    {
        var language = _pc.File.GetValueString("language.site-language");
        var languageXmlFolder = Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Languages");
        // The folder is taken from the configured database path.
        var dbFolder = Path.GetDirectoryName(_pc.File.GetValueString("database.database"));
        var prep = new TagFilePreparer(_pc, language, languageXmlFolder, dbFolder);
        var path = prep.GetFile(scope);
        // BaseFiles gives the editor the underlying files for the chosen scope.
        var document = new ExternalXmlFile(path) { BaseFiles = prep.GetBaseFiles(scope) };

        var editor = new ExternalPropertyFileEditor(_pc, document)
        {
            WindowTitleSuffix = prep.OriginalFilePath
        };

        var r = editor.Show();

        // Runs for every result; the flag tells the preparer whether the edit was accepted.
        prep.CleanUp(r == DialogResult.OK);

        return r;
    }
}
