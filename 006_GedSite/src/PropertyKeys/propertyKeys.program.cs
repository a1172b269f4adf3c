namespace PropertyKeys
{
  /// <summary>
  /// The Program properties.
  /// </summary>
  static class Program
  {
    /// <summary>
    /// The credit program name.
    /// </summary>
    public const string Credit = "program.credit";
  }
}
