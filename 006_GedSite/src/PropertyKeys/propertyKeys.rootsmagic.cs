namespace PropertyKeys
{
  /// <summary>
  /// The Rootsmagic stylesheet feature properties.
  /// </summary>
  static class Rootsmagic
  {
    /// <summary>
    /// Whether to include any specified note portions the the tag sentence.
    /// </summary>
    public const string AllowSplitNoteParts = "rootsmagic.allow-split-note-parts";

    /// <summary>
    /// How the generator should append text to note text.
    /// </summary>
    public const string AppendNote = "rootsmagic.append-note";

    /// <summary>
    /// A setting for appending note.
    /// </summary>
    public const string AppendNote_BySubjectType = "by-subject-type";

    /// <summary>
    /// A setting for appending note.
    /// </summary>
    public const string AppendNote_FactNote = "fact-note";

    /// <summary>
    /// A setting for appending note.
    /// </summary>
    public const string AppendNote_FactAndWitness = "fact-and-witness";

    /// <summary>
    /// A setting for appending note.
    /// </summary>
    public const string AppendNote_WitnessNote = "witness-note";

    /// <summary>
    /// A setting for appending note.
    /// </summary>
    public const string AppendNote_WitnessOrFact = "witness-or-fact";

    /// <summary>
    /// A setting for appending note.
    /// </summary>
    public const string AppendNote_WitnessAndFact = "witness-and-fact";

    /// <summary>
    /// Subtitle for file.
    /// </summary>
    public const string Subtitle = "rootsmagic.subtitle";
  }
}
