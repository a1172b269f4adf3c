namespace CalnoVia.Utility
{
    /// <summary>
    /// What a Comparison returns.
    /// </summary>
    public static class ComparisonResult
    {
        public const int XisEqualToY = 0;
    }
}
