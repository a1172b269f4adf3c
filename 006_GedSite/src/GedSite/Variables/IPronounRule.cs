using CalnoVia.Genealogy;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables;

/// <summary>
/// Pronoun rules vary by provider type
/// </summary>
internal interface IPronounRule
{
    /// <summary>
    /// Returns whether we should use a pronoun rater than the persons name.
    /// </summary>
    /// <param name="subject">Principle person in our narrative</param>
    /// <param name="current">Person we might refer to using a pronoun</param>
    /// <param name="lastNamed">Last person we referred to by name explicitly.</param>
    bool UsePronoun(Person subject, Person current, Person lastNamed);

    /// <summary>
    /// May return null
    /// </summary>
    Person GetLastNamed(Person subject, Person current, Person lastNamed);
}
