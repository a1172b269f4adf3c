/*
 * Emits an empty div whose class is gs-pe-clear- plus the configured clear value (for example
 * "both" gives gs-pe-clear-both); Initialize builds it once, and every subject gets that same
 * record.
 */
using System.Xml;

namespace GedSite
{
  internal class PersonEntryClear : PersonEntry
  {
    protected FormatDataText dataRecord;

    public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
    {
      base.Initialize(outputContext, valueElement, id);

      var clear = _pc.File.GetValueString(valueElement, "pe-item-clear.clear");

      dataRecord = new FormatDataText($"<div class=\"gs-pe-clear-{clear}\"></div>");
    }

    public override void AddFormatData(PersonEntrySubject subject)
    {
      subject.DataRecords.Add(dataRecord);
    }
  }
}
