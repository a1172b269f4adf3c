/*
 * Reads the people.limit-details setting once, then Initialize sets a true or false value on a
 * PersonFilter for every pairing of the four groups Bio, Ancestry, Descendancy and Blood with the
 * seven areas. Each value is read from a property named "people." plus the filter key, except that
 * anything resolving to the Bio group is always true. When limit-details is off, Blood borrows
 * Descendancy's key and Ancestry is treated as Bio, so fewer settings control the result.
 * Initialize must run before SetFilter, because it stores the filter that SetFilter writes to.
 */
using CalnoVia.Genealogy;
using CalnoVia.Properties;

namespace GedSite
{
    internal class PersonFilterInitializer : IPersonFilterInitializer
    {
        private readonly PropertyFile _file;
        private readonly bool limitDetails;
        private PersonFilter _personFilter;

        public PersonFilterInitializer(PropertiesContext propertiesContext)
        {
            _file = propertiesContext.File;
            // Defaults to false when the property is absent, which turns on the group folding in
            // GetFilterGroup.
            limitDetails = _file.GetValueBoolean("people.limit-details", false);
        }

        public void Initialize(PersonFilter personFilter)
        {
            // Stored for SetFilter to read; each call replaces the filter from any earlier call.
            _personFilter = personFilter;
            SetFilter(PersonFilterGroup.Bio, PersonFilterArea.Header);
            SetFilter(PersonFilterGroup.Bio, PersonFilterArea.Footer);
            SetFilter(PersonFilterGroup.Bio, PersonFilterArea.Name);
            SetFilter(PersonFilterGroup.Bio, PersonFilterArea.Title);
            SetFilter(PersonFilterGroup.Bio, PersonFilterArea.Pedigree);
            SetFilter(PersonFilterGroup.Bio, PersonFilterArea.People);
            SetFilter(PersonFilterGroup.Bio, PersonFilterArea.Markup);
            SetFilter(PersonFilterGroup.Ancestry, PersonFilterArea.Header);
            SetFilter(PersonFilterGroup.Ancestry, PersonFilterArea.Footer);
            SetFilter(PersonFilterGroup.Ancestry, PersonFilterArea.Name);
            SetFilter(PersonFilterGroup.Ancestry, PersonFilterArea.Title);
            SetFilter(PersonFilterGroup.Ancestry, PersonFilterArea.Pedigree);
            SetFilter(PersonFilterGroup.Ancestry, PersonFilterArea.People);
            SetFilter(PersonFilterGroup.Ancestry, PersonFilterArea.Markup);
            SetFilter(PersonFilterGroup.Descendancy, PersonFilterArea.Header);
            SetFilter(PersonFilterGroup.Descendancy, PersonFilterArea.Footer);
            SetFilter(PersonFilterGroup.Descendancy, PersonFilterArea.Name);
            SetFilter(PersonFilterGroup.Descendancy, PersonFilterArea.Title);
            SetFilter(PersonFilterGroup.Descendancy, PersonFilterArea.Pedigree);
            SetFilter(PersonFilterGroup.Descendancy, PersonFilterArea.People);
            SetFilter(PersonFilterGroup.Descendancy, PersonFilterArea.Markup);
            SetFilter(PersonFilterGroup.Blood, PersonFilterArea.Header);
            SetFilter(PersonFilterGroup.Blood, PersonFilterArea.Footer);
            SetFilter(PersonFilterGroup.Blood, PersonFilterArea.Name);
            SetFilter(PersonFilterGroup.Blood, PersonFilterArea.Title);
            SetFilter(PersonFilterGroup.Blood, PersonFilterArea.Pedigree);
            SetFilter(PersonFilterGroup.Blood, PersonFilterArea.People);
            SetFilter(PersonFilterGroup.Blood, PersonFilterArea.Markup);
        }

        private void SetFilter(PersonFilterGroup group, PersonFilterArea area)
        {
            // The key is looked up for the folded group, but the value is stored under the
            // original group. For example, with limitDetails false, Blood/Header reads the
            // Descendancy header key and stores that value under Blood.
            PersonFilterGroup filterGroup = GetFilterGroup(group);
            string key = _personFilter.GetFilterKey(filterGroup, area);
            bool value;
            // Bio ignores the property file and is always on; when details are not limited this
            // also covers Ancestry.
            if (filterGroup == PersonFilterGroup.Bio)
                value = true;
            else
                value = _file.GetValueBoolean("people." + key, false);
            _personFilter.SetFilter(group, area, value);
        }

        private PersonFilterGroup GetFilterGroup(PersonFilterGroup group)
        {
            // Folding applies only when limitDetails is false; with it true, every group keeps its
            // own key.
            if (!limitDetails)
            {
                if (group == PersonFilterGroup.Blood)
                    return PersonFilterGroup.Descendancy;
                if (group == PersonFilterGroup.Ancestry)
                    return PersonFilterGroup.Bio;
            }
            return group;
        }
    }
}
