using System.Xml;

namespace GedSite;

/// <summary>
/// General column property class for generic LOP
/// </summary>
internal sealed class TableColumnPersonCell : TableColumn
{
    /// <summary>
    /// Initializes an instance of TableColumnPersonCell
    /// </summary>
    /// <param name="outputContext">Output context</param>
    /// <param name="columnElement">TableColumn XmlElement</param>
    /// <param name="cssBaseClass">CSS base class (e.g. "gs-lp")</param>
    public TableColumnPersonCell(OutputContext outputContext, XmlElement columnElement, string cssBaseClass) : 
        base(outputContext, columnElement, cssBaseClass)
    {

    }
           
    /// <summary>
    /// Gets predefined values key for errors...
    /// </summary>
    /// <returns>Predefined values key.</returns>
    protected override string GetPredefinedValuesKey()
    {
        return "lop-pi.field";
    }

    /// <summary>
    /// Gets raw value property key for errors.
    /// </summary>
    /// <returns>Raw value key.</returns>
    protected override string GetRawValueKey()
    {
        return "lop-pi.value";
    }
}
