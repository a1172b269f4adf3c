/*
 * When a new item is created, seeds the parent properties element with a default column list of
 * two entries, name and lifespan, each holding a field key, a heading text and a hidden-heading
 * flag. Every other dialog callback does nothing, and CanSave always accepts.
 */
using System.Xml;
using CalnoVia.Properties;

namespace GedcomPublisher
{
	public class ChapterPeopleDialogHandler : IGroupDialogHandler
    {
        public ChapterPeopleDialogHandler(PropertiesContext propertiesContext, string key, bool newItem)
        {
            // Only new items are seeded; an existing item keeps the column structure already saved
            // in its file.
            if (newItem)
            {
                XmlDocument fileDoc = propertiesContext.ParentElement.OwnerDocument;
				
                // The enum definition for the field property maps stored keys to display names, so
                // "name" and "lifespan" become the heading texts written below.
                PropertyDefinitionEnum propDef = propertiesContext.Definitions["lop-pi.field"] as PropertyDefinitionEnum;
				string name = propDef.GetEnumNameByKey("name");
				string lifespan = propDef.GetEnumNameByKey("lifespan");

				// Builds p k="lop-items" holding two p k="lop-pi" children, and each of those
				// holds field, column-heading and show-column-heading entries, in that order.
				XmlElement lopItems = (XmlElement)propertiesContext.ParentElement.AppendChild(fileDoc.CreateElement("p"));
				lopItems.SetAttribute("k", "lop-items");

                XmlElement lopItem1 = (XmlElement)lopItems.AppendChild(fileDoc.CreateElement("p"));
                lopItem1.SetAttribute("k", "lop-pi");

                // The field stores the enum key, not the display name; only the heading carries
                // the display text.
                XmlElement PiField1 = (XmlElement)lopItem1.AppendChild(fileDoc.CreateElement("p"));
                PiField1.SetAttribute("k", "lop-pi.field");
                PiField1.SetAttribute("v", "name");
                
                XmlElement heading1 = (XmlElement)lopItem1.AppendChild(fileDoc.CreateElement("p"));
                heading1.SetAttribute("k", "panel.column-heading");
				heading1.SetAttribute("v", name);
				
				XmlElement show1 = (XmlElement)lopItem1.AppendChild(fileDoc.CreateElement("p"));
                show1.SetAttribute("k", "panel.show-column-heading");
				// "0" stores the heading text while keeping it hidden by default; the second
				// column repeats this with "0" too.
				show1.SetAttribute("v", "0");
				
                XmlElement lopItem2 = (XmlElement)lopItems.AppendChild(fileDoc.CreateElement("p"));
                lopItem2.SetAttribute("k", "lop-pi");

                XmlElement PiField2 = (XmlElement)lopItem2.AppendChild(fileDoc.CreateElement("p"));
                PiField2.SetAttribute("k", "lop-pi.field");
                PiField2.SetAttribute("v", "lifespan");
                
                XmlElement heading2 = (XmlElement)lopItem2.AppendChild(fileDoc.CreateElement("p"));
                heading2.SetAttribute("k", "panel.column-heading");
				heading2.SetAttribute("v", lifespan);
				
				XmlElement show2 = (XmlElement)lopItem2.AppendChild(fileDoc.CreateElement("p"));
                show2.SetAttribute("k", "panel.show-column-heading");
				show2.SetAttribute("v", "0");
            }
        }

        public bool CanSave()
        {
            return true;
        }

        public void DialogOpen()
        {
        }

        public void PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
        }
        
		public void DialogClose(bool saving)
        {
        }
	}
}
