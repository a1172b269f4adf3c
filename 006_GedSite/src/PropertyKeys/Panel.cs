namespace PropertyKeys
{
  /// <summary>
  /// The P/E Tag Set Panel stylesheet feature properties.
  /// </summary>
  static class Panel
  {
    /// <summary>
    /// Whether to capitalize the first letter of the value.
    /// </summary>
    public const string CapitalizeFirstLetter = "panel.capitalize-first-letter";

    /// <summary>
    /// The class to use for the element containing the tag set.
    /// </summary>
    public const string Class = "panel.class";

    /// <summary>
    /// The list of classes to include with the column elements.
    /// </summary>
    public const string ColumnClass = "panel.column-class";

    /// <summary>
    /// The heading to use for the column. Applied only when
    /// ColumnHeading is non-zero. Specify "&lt<c></c>" (without the quotes)
    /// to suppress the heading for the single column.
    /// </summary>
    public const string ColumnHeading = "panel.column-heading";

    /// <summary>
    /// The content to include in each table cell for a column.
    /// </summary>
    public const string ColumnPredefinedValues = "panel.column-predefined-values";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Manual = "manual";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Label = "label";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Role = "role";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_WitnessRole = "witness-role";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Label_Role = "label role";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Role_Label = "role label";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Label_WitnessRole = "label witness-role";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_WitnessRole_Label = "witness-role label";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_LabelOrRole = "label-or-role";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Subject = "subject";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Principal = "principal";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_OtherPrincipal = "other-principal";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Principals = "principals";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_OtherPrincipals = "other-principals";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_OtherPrincipalsNrl = "other-principals-nrl";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_OtherPrincipalsOrp = "other-principals-orp";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_People = "people";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_OtherPeople = "other-people";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Age = "age";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_AgeText = "age-text";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_AgeTorc = "age-torc";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Date = "date";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Date_Place = "date place";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Date_Memo = "date memo";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Date_Place_Memo = "date place memo";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Year = "year";

    /// <summary>
    /// A predefined value.
    /// </summary>

    public const string ColumnPredefinedValues_Year_Place = "year place";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Year_Memo = "year memo";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Year_Place_Memo = "year place memo";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Place = "place";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Place2 = "place2";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Place3 = "place3";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Place_Place2 = "place place2";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Place2_Place = "place2 place";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Place_Memo = "place memo";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Memo = "memo";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_Sentence = "sentence";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_TagText = "tag-text";

    /// <summary>
    /// A predefined value.
    /// </summary>
    public const string ColumnPredefinedValues_TagNote = "tag-note";

    /// <summary>
    /// Manual content to include with a manually specified element in
    /// each cell.
    /// </summary>
    public const string ColumnValue = "panel.column-value";

    /// <summary>
    /// The kind of list content to generate.
    /// </summary>
    public const string ListPredefinedValues = "panel.list-predefined-values";

    /// <summary>
    /// Manual list content.
    /// </summary>
    public const string ListValue = "panel.list-value";

    /// <summary>
    /// Whether to show the heading for the single column.
    /// </summary>
    public const string ShowColumnHeading = "panel.show-column-heading";

    /// <summary>
    /// Whether to dispay column or row headings. Applies to the panel layout.
    /// </summary>
    public const string ShowHeadings = "panel.show-headings";
  }
}
