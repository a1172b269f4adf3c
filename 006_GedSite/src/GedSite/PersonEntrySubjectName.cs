/*
 * Adds the subject's name record; a prefix is computed for each person only when the prefix
 * settings turn it on.
 */
using System.Xml;

namespace GedSite
{
    internal class PersonEntrySubjectName : PersonEntry
    {
        private PersonPrefix _prefix;

        public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
        {
            base.Initialize(outputContext, valueElement, id);

            // PersonPrefix reads its settings once here and is then reused for every subject this
            // entry formats.
            _prefix = new PersonPrefix(outputContext, valueElement);
        }

        public override void AddFormatData(PersonEntrySubject subject)
        {
            FormatDataSubjectName data = new FormatDataSubjectName(_oc, subject);

            if (_prefix.ShowPrefix)
            {
                data.ShowPrefix = true;
                data.Prefix = _prefix.GetPrefix(subject.Person);
            }

            subject.DataRecords.Add(data);
        }
    }
}
