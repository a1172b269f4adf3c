/*
 * Wraps each log4net logger in an adapter behind ILogger, which classes usually take once into a
 * static field via GetLogger(MethodBase.GetCurrentMethod()). Each call builds a new adapter over
 * log4net's logger for that type. All four level methods follow one rule: with no arguments the
 * message goes to log4net's plain method, otherwise to its Format variant, so a literal message
 * that contains braces is never parsed as a format string.
 */
using System;
using System.Reflection;

namespace CalnoVia.Utility
{
    /// <summary>
    /// Hands out the loggers, one for each class, over log4net.
    /// </summary>
    public static class LogManager
    {
        /// <summary>Returns the logger of the class that declares <paramref name="method"/>.</summary>
        public static ILogger GetLogger(MethodBase method)
        {
            // In a static field initializer, GetCurrentMethod gives the static constructor, whose
            // DeclaringType is the class being initialized.
            return GetLogger(method.DeclaringType);
        }

        public static ILogger GetLogger(Type type)
        {
            return new Logger(log4net.LogManager.GetLogger(type));
        }

        /// <summary>A message without arguments is written as it is, braces and all.</summary>
        private sealed class Logger : ILogger
        {
            private readonly log4net.ILog _log;

            public Logger(log4net.ILog log)
            {
                _log = log;
            }

            public bool IsInfoEnabled => _log.IsInfoEnabled;

            public void Debug(string message, params object[] args)
            {
                // A caller can pass null explicitly for the params array; that case is treated
                // like no arguments.
                if (args == null || args.Length == 0)
                {
                    _log.Debug(message);
                }
                else
                {
                    _log.DebugFormat(message, args);
                }
            }

            public void Info(string message, params object[] args)
            {
                if (args == null || args.Length == 0)
                {
                    _log.Info(message);
                }
                else
                {
                    _log.InfoFormat(message, args);
                }
            }

            public void Warn(string message, params object[] args)
            {
                if (args == null || args.Length == 0)
                {
                    _log.Warn(message);
                }
                else
                {
                    _log.WarnFormat(message, args);
                }
            }

            public void Error(string message, params object[] args)
            {
                if (args == null || args.Length == 0)
                {
                    _log.Error(message);
                }
                else
                {
                    _log.ErrorFormat(message, args);
                }
            }

            public void WriteLine(string text)
            {
                // Goes through Info with no arguments, so the whole block is written as one
                // message, line breaks and braces kept.
                Info(text);
            }
        }
    }
}
