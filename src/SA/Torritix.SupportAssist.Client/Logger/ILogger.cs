namespace Torritix.SupportAssist.Client.Logger
{
    /// <summary>
    /// Writes the client's log.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs a debug message.
        /// </summary>
        void Debug(string message);

        /// <summary>
        /// Logs an information message.
        /// </summary>
        void Info(string message);

        /// <summary>
        /// Logs a warning.
        /// </summary>
        void Warning(string message);

        /// <summary>
        /// Logs an error.
        /// </summary>
        void Error(string message);
    }
}
