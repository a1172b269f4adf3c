using System.IO;
using System.Xml;
using CalnoVia.Utility;

namespace CalnoVia.PropertyControls
{
    /// <summary>
    /// The registration of the program: the user's name and the registration key (FranksConstant),
    /// kept in &lt;application key&gt;-registration.xml in the user's application folder.
    /// </summary>
    /// <remarks>
    /// The check of a key is the maker's and is not available here: <see cref="IsValid"/> never
    /// passes, whatever is stored, and the program runs unregistered as its code allows.
    /// </remarks>
    public class ContactInformation
    {
        private readonly string _filePath;

        public ContactInformation(string applicationName, string applicationKey)
        {
            ApplicationName = applicationName;
            _filePath = Path.Combine(ApplicationInformation.UserApplicationFolder, applicationKey + "-registration.xml");
            Load();
        }

        public string ApplicationName { get; }

        public string FirstName { get; set; } = string.Empty;

        public string LastName { get; set; } = string.Empty;

        public string Email { get; set; } = string.Empty;

        /// <summary>The registration key, "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX".</summary>
        public string FranksConstant { get; set; } = string.Empty;

        /// <summary>The full name: first name, then last name.</summary>
        public string Name => (FirstName + " " + LastName).Trim();

        /// <summary>Whether the key registers the program: never, as no check of the maker's keys exists here.</summary>
        public bool IsValid() => false;

        public void Save()
        {
            var document = new XmlDocument();
            var root = (XmlElement)document.AppendChild(document.CreateElement("registration"));
            root.SetAttribute("first-name", FirstName);
            root.SetAttribute("last-name", LastName);
            root.SetAttribute("email", Email);
            root.SetAttribute("key", FranksConstant);
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            document.Save(_filePath);
        }

        private void Load()
        {
            if (!File.Exists(_filePath))
            {
                return;
            }

            var document = new XmlDocument();
            document.Load(_filePath);
            var root = document.DocumentElement;
            FirstName = root.GetAttribute("first-name");
            LastName = root.GetAttribute("last-name");
            Email = root.GetAttribute("email");
            FranksConstant = root.GetAttribute("key");
        }
    }
}
