using CalnoVia.Genealogy;

namespace GedSite.Mapping;

public interface IPlaceLinks
{
    /// <summary>
    /// If true, add place P1 to place P2 link for narrower match.
    /// </summary>
    bool AddP1toP2 { get; }
    int ServiceCount { get; }

    string GetLinks( TagEvent tagEvent, Place place, bool enableLinks, bool enablePlaceInformation );
}
