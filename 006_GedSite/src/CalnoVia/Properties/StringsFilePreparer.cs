using System.IO;

namespace CalnoVia.Properties
{
    /// <summary>
    /// The book's wording (strings-* values) of a language: Languages\&lt;language&gt;.xml of the
    /// program, then &lt;language&gt;-strings.xml in the user's Languages folder and beside the project file.
    /// </summary>
    public class StringsFilePreparer : ExternalPropertyFilePreparer
    {
        private readonly string _folder;

        public StringsFilePreparer(PropertiesContext propertiesContext, string language, string folder)
            : base(propertiesContext, language)
        {
            _folder = folder;
        }

        protected override string SystemFilePath => Path.Combine(_folder, Language + ".xml");

        protected override string GlobalFilePath => GetUserLanguagesFile(FileName);

        protected override string LocalFilePath
        {
            get
            {
                string projectPath = PropertiesContext.File?.FilePath;
                return string.IsNullOrEmpty(projectPath) ? null : Path.Combine(Path.GetDirectoryName(projectPath), FileName);
            }
        }

        private string FileName => Language + "-strings.xml";
    }
}
