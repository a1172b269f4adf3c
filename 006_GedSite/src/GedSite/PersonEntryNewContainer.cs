using System.Xml;

namespace GedSite
{
    /// <summary>
    /// Adds a new container (div or DD) to be added before the next person entry is output.
    /// </summary>
    internal sealed class PersonEntryNewContainer : PersonEntry
    {
        private FormatDataNewContainer _formatData;

        public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
        {
            base.Initialize(outputContext, valueElement, id);
            this._formatData = new FormatDataNewContainer();
        }

        public override void AddFormatData(PersonEntrySubject subject)
        {
            subject.DataRecords.Add(this._formatData);
        }
    }
}
