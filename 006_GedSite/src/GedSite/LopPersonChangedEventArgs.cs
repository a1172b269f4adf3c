using CalnoVia.Genealogy;
using CalnoVia.Html;

namespace GedSite;

/// <summary>
/// Occurs before a LOP item is processed.
/// </summary>
public class LopPersonChangedEventArgs : EventArgs
{
    #region Fields

    private Person _person;

    #endregion

    #region Properties

    /// <summary>
    /// Get number of columns taken up by the HTML, i.e. colspan=n.
    /// </summary>
    public int Columns { get; }
    /// <summary>
    /// Get html writer.
    /// </summary>
    public HtmlBuilder HtmlBuilder { get; }
    /// <summary>
    /// Get or set current person.
    /// </summary>
    public Person Person { [System.Diagnostics.DebuggerStepThrough] get => _person; set => _person = value; }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes an instance of LopPersonChangedEventArgs.
    /// </summary>
    /// <param name="html">HtmlBuilder to add to.</param>
    /// <param name="columns">Number of columns taken up by the HTML, i.e. colspan=n</param>
    public LopPersonChangedEventArgs(HtmlBuilder html, int columns)
    {
        HtmlBuilder = html;
        Columns = columns;
    }
    #endregion
}
