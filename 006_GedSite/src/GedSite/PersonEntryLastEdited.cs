/*
 * Adds a labelled "last edited" field from the person's change date. The date is formatted with
 * the person-entry date format, and a time is added when the change date has seconds or fraction
 * precision. Nothing is added when that precision is unknown.
 */
using System.Xml;

using CalnoVia.Genealogy;

namespace GedSite
{
    internal sealed class PersonEntryLastEdited : PersonEntry
    {
        private string _cssClass;
        private string _label;
        private bool _openNewContainer;
        private string _timeFormat;
        private string _timeFractionFormat;

        public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
        {
            base.Initialize(outputContext, valueElement, id);

            var numberFormat = outputContext.SiteCulture.NumberFormat;
            // The leading space lets the time be appended straight after the date.
            this._timeFormat = " HH:mm:ss";
            // Example: with a "," decimal separator this gives " HH:mm:ss,FFF". In .NET, FFF
            // leaves out trailing zeros of the fraction.
            this._timeFractionFormat = this._timeFormat + numberFormat.NumberDecimalSeparator + "FFF";
            this._label = this._pc.GetStringsValue("strings-person-entry.last-edited");
            this._openNewContainer = GetOpenNewContainer(this._pc, valueElement);
            this._cssClass = this._pc.File.GetValueString(valueElement, "item.css-class");
        }

        public override void AddFormatData(PersonEntrySubject subject)
        {
            var change = subject.Person.ChangeDate;
            string time = string.Empty;

            if (change.Depth != DateDepth.Unknown)
            {
                string date = new GenDateRange(change.DateTime).Format(this._oc.DateFormats.PersonEntryDate, this._oc.Date1FormatInformation, this._oc.Date2FormatInformation);
                // Other known precisions show only the date.
                if (change.Depth == DateDepth.Seconds)
                {
                    time = change.DateTime.ToString(this._timeFormat, this._oc.SiteCulture);
                }
                else if (change.Depth == DateDepth.Fractions)
                {
                    time = change.DateTime.ToString(this._timeFractionFormat, this._oc.SiteCulture);
                }
                subject.DataRecords.Add(new FormatDataField(this._label, date + time, this._cssClass, this._openNewContainer));
            }
        }
    }
}
