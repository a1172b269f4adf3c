/*
 * Opens the external-file editor on a strings file prepared for the site's language from the
 * application's Languages folder. Afterwards it tells the preparer whether the user pressed OK.
 */
using CalnoVia.PropertyControls;
using CalnoVia.Properties;
using CalnoVia.Utility;
using System.Windows.Forms;
using CalnoVia.Xml;
using System.IO;

namespace GedSite
{
    internal sealed class EditExternalStrings
    {
        private readonly PropertiesContext _pc;

        public EditExternalStrings(PropertiesContext propertiesContext)
        {
            _pc = propertiesContext;
        }

        /// <summary>
        /// Passed unchanged to the edited document; it is null unless the caller sets it.
        /// </summary>
        public IXmlConverter Converter { get; set; }

        public DialogResult Edit(ExternalPropertyFileScope scope)
        {
            var language = _pc.File.GetValueString("language.site-language");
            var folder = Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Languages");
            var prep = new StringsFilePreparer(_pc, language, folder);
            // The file path and its base files both come from the same preparer and scope.
            var document = new ExternalXmlFile(prep.GetFile(scope))
            {
                Converter = Converter,
                BaseFiles = prep.GetBaseFiles(scope)
            };

            var editor = new ExternalPropertyFileEditor(_pc, document)
            {
                WindowTitleSuffix = prep.OriginalFilePath
            };

            var r = editor.Show();
            // Cleanup runs for every result; only the flag differs.
            prep.CleanUp(r == DialogResult.OK);

            return r;
        }
    }
}
