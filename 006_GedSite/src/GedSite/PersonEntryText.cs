/*
 * Adds a configured block of text to a person's data records, optionally limited by the person
 * filter. Without text codes, a single record is built in Initialize and the same instance is
 * added for every subject. With text codes, the codes are expanded on every call and a new record
 * is created each time.
 */
using System.Xml;
using CalnoVia.Html;

namespace GedSite;

internal class PersonEntryText : PersonEntry
{
    private bool _allowTextCodes;
    private string _text;
    private FormatDataText _dataRecord;

    public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
    {
        base.Initialize(outputContext, valueElement, id);

        _allowTextCodes = _pc.File.GetValueBoolean(valueElement, "item.allow-text-codes", false);
        _text = _pc.File.GetValueString(valueElement, "item.text");
        if (!_allowTextCodes)
        {
            _dataRecord = new FormatDataText(_text);
        }
    }

    public override void AddFormatData(PersonEntrySubject subject)
    {
        // With no filter every subject gets the text. A failing filter adds nothing.
        if (PersonFilter is not null)
        {
            if (!PersonFilter.Evaluate(subject.Person))
            {
                return;
            }
        }

        if (_allowTextCodes)
        {
            string html = _oc.GedSiteTextCodes.Replace(_text, true);
            subject.DataRecords.Add(new FormatDataText(html));
        }
        else
        {
            subject.DataRecords.Add(_dataRecord);
        }
    }
}
