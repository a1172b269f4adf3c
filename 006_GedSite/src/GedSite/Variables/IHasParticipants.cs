using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables;

/// <summary>
/// Result providers that include a participant set should implement this interface
/// to avoid special casing while obtaining the explicit or implicit (if defined) IDs
/// </summary>
internal interface IHasParticipants
{
    List<Participant> GetParticipants(FormatterContext context, Participant participant);
}
