namespace PropertyKeys
{
  /// <summary>
  /// The General stylesheet feature properties.
  /// </summary>
  static class Property
  {
    /// <summary>
    /// The accent items list.
    /// </summary>
    public const string AccentItemsList = "accent-items-list";

    /// <summary>
    /// The repositories. 
    /// </summary>
    public const string CitationRepositories = "citation-repositories";

    /// <summary>
    /// The criteria tree.
    /// </summary>
    public const string CriteriaTree = "criteria-tree";

    /// <summary>
    /// The criteria tree building parameters for the citations.
    /// </summary>
    public const string CriteriaTreeCitations = "criteria-tree-citations";

    /// <summary>
    /// The criteria tree building parameters for the events.
    /// </summary>
    public const string CriteriaTreeEvents = "criteria-tree-events";

    /// <summary>
    /// The criteria tree building parameters for the names.
    /// </summary>
    public const string CriteriaTreeNames = "criteria-tree-names";

    /// <summary>
    /// The Cascading Style Sheet collapse setting.
    /// </summary>
    public const string CssBorderCollapse = "css-border-collapse";

    /// <summary>
    /// The collapse setting.
    /// </summary>
    public const string CssBorderCollapse_Inherit = "inherit";

    /// <summary>
    /// The collapse setting.
    /// </summary>
    public const string CssBorderCollapse_Collapse = "collapse";

    /// <summary>
    /// The collapse setting.
    /// </summary>
    public const string CssBorderCollapse_Separate = "separate";

    /// <summary>
    /// The Cascading Style Sheet border style setting.
    /// </summary>
    public const string CssBorderStyle = "css-border-style";

    /// <summary>
    /// The border setting.
    /// </summary>
    public const string CssBorderStyle_Inherit = "inherit";

    /// <summary>
    /// The border setting.
    /// </summary>
    public const string CssBorderStyle_None = "none";

    /// <summary>
    /// The border setting.
    /// </summary>
    public const string CssBorderStyle_Solid = "solid";

    /// <summary>
    /// The border setting.
    /// </summary>
    public const string CssBorderStyle_Dotted = "dotted";

    /// <summary>
    /// The border setting.
    /// </summary>
    public const string CssBorderStyle_Dashed = "dashed";

    /// <summary>
    /// The border setting.
    /// </summary>
    public const string CssBorderStyle_Double = "double";

    /// <summary>
    /// The border setting.
    /// </summary>
    public const string CssBorderStyle_Groove = "groove";

    /// <summary>
    /// The border setting.
    /// </summary>
    public const string CssBorderStyle_Ridge = "ridge";

    /// <summary>
    /// The border setting.
    /// </summary>
    public const string CssBorderStyle_Inset = "inset";

    /// <summary>
    /// The border setting.
    /// </summary>
    public const string CssBorderStyle_Outset = "outset";

    /// <summary>
    /// The Cascading Style Sheet clear property settings.
    /// </summary>
    public const string CssClear = "css-clear";

    /// <summary>
    /// Clear settings.
    /// </summary>
    public const string CssClear_Inherit = "inherit";

    /// <summary>
    /// Clear settings.
    /// </summary>
    public const string CssClear_None = "none";

    /// <summary>
    /// Clear settings.
    /// </summary>
    public const string CssClear_Left = "left";

    /// <summary>
    /// Clear settings.
    /// </summary>
    public const string CssClear_Right = "right";

    /// <summary>
    /// Clear settings.
    /// </summary>
    public const string CssClear_Both = "both";

    /// <summary>
    /// The Cascading Style Sheet display setting.
    /// </summary>
    public const string CssDisplay = "css-display";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_Inherit = "inherit";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_None = "none";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_Inline = "inline";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_Block = "block";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_ListItem = "list-item";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_InlineBlock = "inline-block";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_Table = "table";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_InlineTable = "inline-table";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_TableRowGroup = "table-row-group";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_TableHeaderGroup = "table-header-group";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_TableFooterGroup = "table-footer-group";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_TableRow = "table-row";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_TableColumnGroup = "table-column-group";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_TableColumn = "table-column";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_TableCell = "table-cell";

    /// <summary>
    /// Display settings.
    /// </summary>
    public const string CssDisplay_TableCaption = "table-caption";

    /// <summary>
    /// The Cascading Style Sheet float setting.
    /// </summary>
    public const string CssFloat = "css-float";

    /// <summary>
    /// Float settings.
    /// </summary>
    public const string CssFloat_Inherit = "inherit";

    /// <summary>
    /// Float settings.
    /// </summary>
    public const string CssFloat_None = "none";

    /// <summary>
    /// Float settings.
    /// </summary>
    public const string CssFloat_Left = "left";

    /// <summary>
    /// Float settings.
    /// </summary>
    public const string CssFloat_Right = "right";

    /// <summary>
    /// The Cascading Style Sheet font family setting.
    /// </summary>
    public const string CssFontFamily = "css-font-family";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Inherit = "inherit";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Arial = "arial";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Arial_Helvetica = "arial, helvetica";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Arial_Helvetica_SansSerif = "arial, helvetica, sans-serif";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Comic_Sans_Ms = "comic sans ms";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Courier = "courier";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Courier_New = "courier new";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Courier_New_Courier = "courier new, courier";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Cursive = "cursive";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Fantasy = "fantasy";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Georgia_Serif = "georgia, serif";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Helvetica = "helvetica";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Helvetica_Arial = "helvetica, arial";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Helvetica_Arial_SansSerif = "helvetica, arial, sans-serif";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Monospace = "monospace";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_SansSerif = "sans-serif";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Serif = "serif";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Tahoma = "tahoma";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Times = "times";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Times_Serif = "times, serif";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Times_New_Roman = "times new roman";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Times_New_Roman_Serif = "times new roman, serif";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Trebuchet_Ms_SansSerif = "trebuchet ms, sans-serif";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Verdana = "verdana";

    /// <summary>
    /// Font family settings.
    /// </summary>
    public const string CssFontFamily_Verdana_SansSerif = "verdana, sans-serif";

    /// <summary>
    /// The Cascading Style Sheet font style setting.
    /// </summary>
    public const string CssFontStyle = "css-font-style";

    /// <summary>
    /// Font style settings.
    /// </summary>
    public const string CssFontStyle_Inherit = "inherit";

    /// <summary>
    /// Font style settings.
    /// </summary>
    public const string CssFontStyle_Normal = "normal";

    /// <summary>
    /// Font style settings.
    /// </summary>
    public const string CssFontStyle_Italic = "italic";

    /// <summary>
    /// Font style settings.
    /// </summary>
    public const string CssFontStyle_Oblique = "oblique";

    /// <summary>
    /// The Cascading Style Sheet font variant setting.
    /// </summary>
    public const string CssFontVariant = "css-font-variant";

    /// <summary>
    /// Font variant settings.
    /// </summary>
    public const string CssFontVariant_Inherit = "inherit";

    /// <summary>
    /// Font variant settings.
    /// </summary>
    public const string CssFontVariant_Normal = "normal";

    /// <summary>
    /// Font variant settings.
    /// </summary>
    public const string CssFontVariant_SmallCaps = "small-caps";

    /// <summary>
    /// The Cascading Style Sheet font weight setting.
    /// </summary>
    public const string CssFontWeight = "css-font-weight";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_Inherit = "inherit";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_Normal = "normal";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_Bold = "bold";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_Bolder = "bolder";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_Lighter = "lighter";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_100 = "100";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_200 = "200";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_300 = "300";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_400 = "400";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_500 = "500";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_600 = "600";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_700 = "700";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_800 = "800";

    /// <summary>
    /// Font weight settings.
    /// </summary>
    public const string CssFontWeight_900 = "900";

    /// <summary>
    /// An image alignment setting.
    /// </summary>
    public const string CssImageAlignment = "css-image-alignment";

    /// <summary>
    /// An image alignment setting.
    /// </summary>
    public const string CssImageAlignment_Inline = "inline";

    /// <summary>
    /// An image alignment setting.
    /// </summary>
    public const string CssImageAlignment_Left = "left";

    /// <summary>
    /// An image alignment setting.
    /// </summary>
    public const string CssImageAlignment_Center = "center";
    /// <summary>
    /// An image alignment setting.
    /// </summary>
    public const string CssImageAlignment_Right = "right";

    /// <summary>
    /// The Cascading Style Sheet list style setting.
    /// </summary>
    public const string CssListStylePosition = "css-list-style-position";

    /// <summary>
    /// List style position settings.
    /// </summary>
    public const string CssListStylePosition_Inherit = "inherit";

    /// <summary>
    /// List style position settings.
    /// </summary>
    public const string CssListStylePosition_Initial = "initial";

    /// <summary>
    /// List style position settings.
    /// </summary>
    public const string CssListStylePosition_Inside = "inside";

    /// <summary>
    /// List style position settings.
    /// </summary>
    public const string CssListStylePosition_Outside = "outside";

    /// <summary>
    /// The Cascading Style Sheet list style setting.
    /// </summary>
    public const string CssListStyleType = "css-list-style-type";

    /// <summary>
    /// List style type settings.
    /// </summary>
    public const string CssListStyleType_Inherit = "inherit";

    /// <summary>
    /// List style type settings.
    /// </summary>
    public const string CssListStyleType_Disc = "disc";

    /// <summary>
    /// List style type settings.
    /// </summary>
    public const string CssListStyleType_Circle = "circle";

    /// <summary>
    /// List style type settings.
    /// </summary>
    public const string CssListStyleType_Square = "square";

    /// <summary>
    /// List style type settings.
    /// </summary>
    public const string CssListStyleType_Decimal = "decimal";

    /// <summary>
    /// List style type settings.
    /// </summary>
    public const string CssListStyleType_LowerRoman = "lower-roman";

    /// <summary>
    /// List style type settings.
    /// </summary>
    public const string CssListStyleType_UpperRoman = "upper-roman";

    /// <summary>
    /// List style type settings.
    /// </summary>
    public const string CssListStyleType_LowerAlpha = "lower-alpha";

    /// <summary>
    /// List style type settings.
    /// </summary>
    public const string CssListStyleType_UpperAlpha = "upper-alpha";

    /// <summary>
    /// List style type settings.
    /// </summary>
    public const string CssListStyleType_None = "none";

    /// <summary>
    /// Overflow settings.
    /// </summary>
    public const string CssOverflow = "css-overflow";

    /// <summary>
    /// Overflow settings.
    /// </summary>
    public const string CssOverflow_Inherit = "inherit";

    /// <summary>
    /// Overflow settings.
    /// </summary>
    public const string CssOverflow_Visible = "visible";

    /// <summary>
    /// Overflow settings.
    /// </summary>
    public const string CssOverflow_Hidden = "hidden";

    /// <summary>
    /// Overflow settings.
    /// </summary>
    public const string CssOverflow_Auto = "auto";

    /// <summary>
    /// The Cascading Style Sheet text alignment setting.
    /// </summary>
    public const string CssTextAlign = "css-text-align";

    /// <summary>
    /// Text alignment settings.
    /// </summary>
    public const string CssTextAlign_Inherit = "inherit";

    /// <summary>
    /// Text alignment settings.
    /// </summary>
    public const string CssTextAlign_Left = "left";

    /// <summary>
    /// Text alignment settings.
    /// </summary>
    public const string CssTextAlign_Right = "right";

    /// <summary>
    /// Text alignment settings.
    /// </summary>
    public const string CssTextAlign_Center = "center";

    /// <summary>
    /// Text alignment settings.
    /// </summary>
    public const string CssTextAlign_Justify = "justify";

    /// <summary>
    /// The Cascading Style Sheet text decoration setting.
    /// </summary>
    public const string CssTextDecoration = "css-text-decoration";

    /// <summary>
    /// Text decoration settings.
    /// </summary>
    public const string CssTextDecoration_Inherit = "inherit";

    /// <summary>
    /// Text decoration settings.
    /// </summary>
    public const string CssTextDecoration_None = "none";

    /// <summary>
    /// Text decoration settings.
    /// </summary>
    public const string CssTextDecoration_Underline = "underline";

    /// <summary>
    /// Text decoration settings.
    /// </summary>
    public const string CssTextDecoration_Overline = "overline";

    /// <summary>
    /// Text decoration settings.
    /// </summary>
    public const string CssTextDecoration_LineThrough = "line-through";

    /// <summary>
    /// The Cascading Style Sheet text transform setting.
    /// </summary>
    public const string CssTextTransform = "css-text-transform";

    /// <summary>
    /// Text transform settings.
    /// </summary>
    public const string CssTextTransform_Inherit = "inherit";

    /// <summary>
    /// Text transform settings.
    /// </summary>
    public const string CssTextTransform_None = "none";

    /// <summary>
    /// Text transform settings.
    /// </summary>
    public const string CssTextTransform_Capitalize = "capitalize";

    /// <summary>
    /// Text transform settings.
    /// </summary>
    public const string CssTextTransform_Uppercase = "uppercase";

    /// <summary>
    /// Text transform settings.
    /// </summary>
    public const string CssTextTransform_Lowercase = "lowercase";

    /// <summary>
    /// The Cascading Style Sheet vertical align property settings.
    /// </summary>
    public const string CssVerticalAlign = "css-vertical-align";

    /// <summary>
    /// Vertical alignment settings.
    /// </summary>
    public const string CssVerticalAlign_Inherit = "inherit";

    /// <summary>
    /// Vertical alignment settings.
    /// </summary>
    public const string CssVerticalAlign_Baseline = "baseline";

    /// <summary>
    /// Vertical alignment settings.
    /// </summary>
    public const string CssVerticalAlign_Sub = "sub";

    /// <summary>
    /// Vertical alignment settings.
    /// </summary>
    public const string CssVerticalAlign_Super = "super";

    /// <summary>
    /// Vertical alignment settings.
    /// </summary>
    public const string CssVerticalAlign_Top = "top";

    /// <summary>
    /// Vertical alignment settings.
    /// </summary>
    public const string CssVerticalAlign_Middle = "middle";

    /// <summary>
    /// Vertical alignment settings.
    /// </summary>
    public const string CssVerticalAlign_Bottom = "bottom";

    /// <summary>
    /// Vertical alignment settings.
    /// </summary>
    public const string CssVerticalAlign_TextTop = "text-top";

    /// <summary>
    /// Vertical alignment settings.
    /// </summary>
    public const string CssVerticalAlign_TextBottom = "text-bottom";

    /// <summary>
    /// The Cascading Style Sheet white space setting.
    /// </summary>
    public const string CssWhiteSpace = "css-white-space";

    /// <summary>
    /// White space settings.
    /// </summary>
    public const string CssWhiteSpace_Inherit = "inherit";

    /// <summary>
    /// White space settings.
    /// </summary>
    public const string CssWhiteSpace_Normal = "normal";

    /// <summary>
    /// White space settings.
    /// </summary>
    public const string CssWhiteSpace_Nowrap = "nowrap";

    /// <summary>
    /// White space settings.
    /// </summary>
    public const string CssWhiteSpace_Pre = "pre";

    /// <summary>
    /// The item-chart section of the stylesheet.
    /// </summary>
    public const string ItemChartSection = "item-chart-section";

    /// <summary>
    /// The item-people section of the stylesheet.
    /// </summary>
    public const string ItemPeople = "item-people";

    public const string LopItems = "lop-items";

    /// <summary>
    /// The set of formats to use for name generation.
    /// </summary>
    public const string NameFormats = "name-formats";

    /// <summary>
    /// A name generation format.
    /// </summary>
    public const string NameFormats_Full = "full";

    /// <summary>
    /// A name generation format.
    /// </summary>
    public const string NameFormats_MiddleInitials = "middle-initials";

    /// <summary>
    /// A name generation format.
    /// </summary>
    public const string NameFormats_SurnameOnly = "surname-only";

    /// <summary>
    /// The P/E Item Links List P/E Item stylesheet feature properties.
    /// </summary>
    public const string PeItemLinksList = "pe-item-links-list";

    /// <summary>
    /// The silhouette images to use for the P/E Items.
    /// </summary>
    public const string PeItemSilhouettes = "pe-item-silhouettes";

    /// <summary>
    /// The People and Events item tag set columns.
    /// </summary>
    public const string PeItemTagSetColumns = "pe-item-tag-set-columns";

    /// <summary>
    /// The People and Events item tag set panel options.
    /// </summary>
    public const string PeItemTagSetPanelOptions = "pe-item-tag-set-panel-options";

    /// <summary>
    /// The user styles.
    /// </summary>
    public const string UserStyles = "user-styles";
  }
}
