/*
 * Clears the cover image by emptying both the on-screen image control and the stored
 * "item.image-jpeg" value, so the dialog and the file agree.
 */
using CalnoVia.Properties;
using CalnoVia.PropertyControls;

namespace GedcomPublisher
{
	public class CoverImageResetButtonHandler : IPropertyButtonHandler
    {
		readonly PropertiesContext _pc;
		
        public CoverImageResetButtonHandler(PropertiesContext propertiesContext, PropertyDefinitionButton pdButton)
		{
			_pc = propertiesContext;
		}

        public void Click(object sender)
        {
			PropertyControlImage pci = ((PropertiesControl)_pc.PropertiesControl).GetControlByKey("item.image-jpeg") as PropertyControlImage;
			// If no image control with that key is found, neither the control nor the file value
			// changes.
			if (pci != null)
			{
				pci.PropertyValue = string.Empty;
				_pc.File.SetPropertyValue(_pc.ParentElement, "item.image-jpeg", string.Empty);
			}
        }
	}
}
