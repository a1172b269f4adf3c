using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CalnoVia.Properties;

namespace CalnoVia.PropertyControls
{
    /// <summary>
    /// An image file (a file property of class "image"): the path editor with a preview of the
    /// picture. A relative path is one in the project's input folder.
    /// </summary>
    public class PropertyControlImage : PropertyControlPath
    {
        private const int kPreviewSize = 96;

        private readonly PictureBox _preview;

        public PropertyControlImage(PropertiesContext propertiesContext, PropertyDefinition definition)
            : base(propertiesContext, definition)
        {
            _preview = new PictureBox { Dock = DockStyle.Top, Height = kPreviewSize, SizeMode = PictureBoxSizeMode.Zoom };
            Controls.Add(_preview);
            _preview.BringToFront();
            Height += kPreviewSize;
        }

        public override string PropertyValue
        {
            get => base.PropertyValue;
            set
            {
                base.PropertyValue = value;
                ShowPreview();
            }
        }

        private void ShowPreview()
        {
            var old = _preview.Image;
            _preview.Image = null;
            old?.Dispose();

            string path = PropertyValue;
            if (path.Length > 0 && !Path.IsPathRooted(path) && PropertiesContext.Paths != null)
            {
                path = PropertiesContext.Paths.InputFolder(path);
            }
            if (path.Length == 0 || !File.Exists(path))
            {
                return;
            }

            try
            {
                // A copy, so that the file is not kept open.
                using var image = Image.FromFile(path);
                _preview.Image = new Bitmap(image);
            }
            catch (Exception ex) when (ex is OutOfMemoryException || ex is IOException || ex is ArgumentException)
            {
                _preview.Image = null;
            }
        }
    }
}
