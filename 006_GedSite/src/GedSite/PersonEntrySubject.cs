/*
 * Collects output for one person while each PersonEntry's AddFormatData appends records to
 * DataRecords. A CitationReferences object tied to the output context's citation repositories is
 * created for each subject. The fields are readonly, but the list they expose stays mutable.
 */
using System.Collections.Generic;
using System.Diagnostics;

using CalnoVia.Genealogy;

namespace GedSite
{
    [DebuggerDisplay("{Person.Name,nq}")]
    public sealed class PersonEntrySubject
    {
        private readonly List<IFormatData> _dataRecordList;
        private readonly Person _person;
        private readonly CitationReferences _citationReferences;

        public PersonEntrySubject(OutputContext outputContext, Person subject)
        {
            _dataRecordList = new List<IFormatData>();
            _person = subject;
            // Each subject gets its own CitationReferences, so citations gathered for one person
            // stay separate from those of others.
            _citationReferences = new CitationReferences(outputContext.CitationRepositories);
        }

        public List<IFormatData> DataRecords => _dataRecordList;
        public Person Person => _person;
        public CitationReferences CitationReferences => _citationReferences;
    }
}
