using System.Diagnostics;
using System.Reflection;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Times a task and words the result.
    /// </summary>
    public class Timer
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        private readonly Stopwatch _stopwatch = new Stopwatch();
        private string _messageFormat = "{0}ms";

        public long ElapsedMilliseconds => _stopwatch.ElapsedMilliseconds;

        /// <summary>The message given to <see cref="Start"/>, with the elapsed milliseconds in place of {0}.</summary>
        public string Message => string.Format(_messageFormat, ElapsedMilliseconds.ToString("N0"));

        /// <summary>
        /// Starts timing. The message is formatted twice: first here with <paramref name="args"/>,
        /// then with the elapsed time, so the time's place is written {{0}}.
        /// </summary>
        public void Start(string messageFormat, params object[] args)
        {
            _messageFormat = string.Format(messageFormat, args);
            _stopwatch.Restart();
        }

        /// <summary>Stops timing, and logs the message when <paramref name="logMessage"/> is set.</summary>
        public void Stop(bool logMessage)
        {
            _stopwatch.Stop();
            if (logMessage)
            {
                log.Info(Message);
            }
        }
    }
}
