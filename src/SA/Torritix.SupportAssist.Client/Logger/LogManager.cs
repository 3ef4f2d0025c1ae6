using System;

namespace Torritix.SupportAssist.Client.Logger
{
    /// <summary>
    /// Hands out the client's loggers.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Gets a logger that writes each message as one console line with its level and the given type.
        /// </summary>
        /// <param name="type">The type that logs.</param>
        /// <param name="name">The name that the lines carry instead of the type's, if any.</param>
        public static ILogger GetLogger(Type type, string name = null)
        {
            return new ConsoleLogger(name ?? type.Name);
        }

        private sealed class ConsoleLogger : ILogger
        {
            private readonly string _name;

            public ConsoleLogger(string name)
            {
                _name = name;
            }

            public void Debug(string message) => Write("DEBUG", message);

            public void Info(string message) => Write("INFO", message);

            public void Warning(string message) => Write("WARN", message);

            public void Error(string message) => Write("ERROR", message);

            private void Write(string level, string message)
            {
                Console.WriteLine($"{level} {_name}: {message}");
            }
        }
    }
}
