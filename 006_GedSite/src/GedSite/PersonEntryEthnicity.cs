/*
 * Lists a person's ethnicity percentages as a list record. Initialize builds the Ethnicities
 * lookup once from the tag and unknown-ethnicity settings. AddFormatData fetches the subject's
 * entries and adds a list record, or nothing when there are none.
 */
using System.Collections.Generic;
using System.Xml;
using CalnoVia.Genealogy;

namespace GedSite
{
  /// <summary>
  /// pe-item-ethnicity key
  /// </summary>
  internal sealed class PersonEntryEthnicity : PersonEntry
  {
    private Ethnicities _ethnicities;
    private string _label;
    private FormatDataListType _listType;
    private bool _openNewContainer;
    
    public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
    {
      base.Initialize(outputContext, valueElement, id);

      _label = _pc.File.GetValueString(valueElement, "item.title");
      _listType = FormatDataList.GetListType(_pc, valueElement);
      _openNewContainer = GetOpenNewContainer(_pc, valueElement);
      
      var tag = _pc.File.GetValueString(valueElement, "pe-item-ethnicity.tag");
      var unknownEthnicity = _pc.File.GetValueString(valueElement, "pe-item-ethnicity.unknown-ethnicity");

      _ethnicities = new Ethnicities(new EthnicityReader(tag), unknownEthnicity);
    }

    public override void AddFormatData(PersonEntrySubject subject)
    {
      var values = _ethnicities.GetEthnicityAsList(subject.Person.ID);
      if (values.Count == 0)
      {
        return;
      }

      var list = new List<string>();

      // If a person has one ethnicity with a value of 100%, just print the name.
      if (values.Count == 1 && values[0].Percentage == 100d)
      {
        list.Add(values[0].Name);
      }
      else
      {
        for (var index = 0; index < values.Count; index++)
        {
          var ethnicity = values[index];

          // Reached for several entries, or for a single entry that is not exactly 100; for
          // example 37.5 prints as "37.50% Name", using the current culture's decimal separator.
          list.Add($"{ethnicity.Percentage.ToString("F2")}% {ethnicity.Name}");
        }
      }

      subject.DataRecords.Add(
        new FormatDataList(_label, list, _listType, "pe-item-ethnicity", _openNewContainer));
    }
  }
}
