namespace PropertyKeys
{
  /// <summary>
  /// The Compiler title properties.
  /// </summary>
  static class StringsCompiler
  {
    /// <summary>
    /// The Footnote reference label.
    /// </summary>
    public const string Label = "strings-compiler.label";
  }
}
