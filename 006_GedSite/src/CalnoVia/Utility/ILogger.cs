namespace CalnoVia.Utility
{
    /// <summary>
    /// A named log; messages with arguments are formatted as <see cref="string.Format(string, object[])"/> does.
    /// </summary>
    public interface ILogger
    {
        bool IsInfoEnabled { get; }

        void Debug(string message, params object[] args);

        void Info(string message, params object[] args);

        void Warn(string message, params object[] args);

        void Error(string message, params object[] args);

        /// <summary>Writes a block of text (several lines) to the log at the Info level.</summary>
        void WriteLine(string text);
    }
}
