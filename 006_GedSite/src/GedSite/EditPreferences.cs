/*
 * Shows the external-file editor on the supplied preference document and returns the dialog
 * result.
 */
using CalnoVia.PropertyControls;
using CalnoVia.Properties;
using System.Windows.Forms;

namespace GedSite;

internal sealed class EditPreferences
{
    private readonly PropertiesContext _pc;
    private readonly IExternalDocument _preferenceValues;

    public EditPreferences(PropertiesContext propertiesContext, IExternalDocument preferenceValues)
    {
        _pc = propertiesContext;
        _preferenceValues = preferenceValues;
    }

    /// <summary>
    /// The caller owns the preference document and acts on the returned result.
    /// </summary>
    public DialogResult Edit()
    {
        var editor = new ExternalPropertyFileEditor(_pc, _preferenceValues);

        return editor.Show();
    }
}
