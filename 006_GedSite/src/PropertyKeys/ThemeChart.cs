namespace PropertyKeys {
    static class ThemeChart {
	    /// <summary>
	    /// Key for ThemeChart.BackgroundColor
	    /// </summary>
	    public const string BackgroundColor = "theme-chart.background-color";

	    /// <summary>
	    /// Key for ThemeChart.BorderColor
	    /// </summary>
	    public const string BorderColor = "theme-chart.border-color";

	    /// <summary>
	    /// Key for ThemeChart.ConnectorColor
	    /// </summary>
	    public const string ConnectorColor = "theme-chart.connector-color";

	    /// <summary>
	    /// Key for ThemeChart.ControlColor
	    /// </summary>
	    public const string ControlColor = "theme-chart.control-color";

	    /// <summary>
	    /// Key for ThemeChart.ControlHoverColor
	    /// </summary>
	    public const string ControlHoverColor = "theme-chart.control-hover-color";

	    /// <summary>
	    /// Key for ThemeChart.DuplicateBackgroundColor
	    /// </summary>
	    public const string DuplicateBackgroundColor = "theme-chart.duplicate-background-color";

	    /// <summary>
	    /// Key for ThemeChart.DuplicateBorderColor
	    /// </summary>
	    public const string DuplicateBorderColor = "theme-chart.duplicate-border-color";

	    /// <summary>
	    /// Key for ThemeChart.DuplicateTextColor
	    /// </summary>
	    public const string DuplicateTextColor = "theme-chart.duplicate-text-color";

	    /// <summary>
	    /// Key for ThemeChart.FemaleBackgroundColor
	    /// </summary>
	    public const string FemaleBackgroundColor = "theme-chart.female-background-color";

	    /// <summary>
	    /// Key for ThemeChart.FemaleBorderColor
	    /// </summary>
	    public const string FemaleBorderColor = "theme-chart.female-border-color";

	    /// <summary>
	    /// Key for ThemeChart.FemaleTextColor
	    /// </summary>
	    public const string FemaleTextColor = "theme-chart.female-text-color";

	    /// <summary>
	    /// Key for ThemeChart.MaleBackgroundColor
	    /// </summary>
	    public const string MaleBackgroundColor = "theme-chart.male-background-color";

	    /// <summary>
	    /// Key for ThemeChart.MaleBorderColor
	    /// </summary>
	    public const string MaleBorderColor = "theme-chart.male-border-color";

	    /// <summary>
	    /// Key for ThemeChart.MaleTextColor
	    /// </summary>
	    public const string MaleTextColor = "theme-chart.male-text-color";

	    /// <summary>
	    /// Key for ThemeChart.SpouseBackgroundColor
	    /// </summary>
	    public const string SpouseBackgroundColor = "theme-chart.spouse-background-color";

	    /// <summary>
	    /// Key for ThemeChart.SpouseBorderColor
	    /// </summary>
	    public const string SpouseBorderColor = "theme-chart.spouse-border-color";

	    /// <summary>
	    /// Key for ThemeChart.SpouseTextColor
	    /// </summary>
	    public const string SpouseTextColor = "theme-chart.spouse-text-color";

	    /// <summary>
	    /// Key for ThemeChart.SubjectBackgroundColor
	    /// </summary>
	    public const string SubjectBackgroundColor = "theme-chart.subject-background-color";

	    /// <summary>
	    /// Key for ThemeChart.SubjectBorderColor
	    /// </summary>
	    public const string SubjectBorderColor = "theme-chart.subject-border-color";

	    /// <summary>
	    /// Key for ThemeChart.SubjectTextColor
	    /// </summary>
	    public const string SubjectTextColor = "theme-chart.subject-text-color";

	    /// <summary>
	    /// Key for ThemeChart.TextColor
	    /// </summary>
	    public const string TextColor = "theme-chart.text-color";

	    /// <summary>
	    /// Key for ThemeChart.UnknownBackgroundColor
	    /// </summary>
	    public const string UnknownBackgroundColor = "theme-chart.unknown-background-color";

	    /// <summary>
	    /// Key for ThemeChart.UnknownBorderColor
	    /// </summary>
	    public const string UnknownBorderColor = "theme-chart.unknown-border-color";

	    /// <summary>
	    /// Key for ThemeChart.UnknownTextColor
	    /// </summary>
	    public const string UnknownTextColor = "theme-chart.unknown-text-color";

    }
}
