using System.Collections.Generic;

namespace Torritix.SupportAssist.Client.Utilities.Contracts
{
    /// <summary>
    /// Starts programs.
    /// </summary>
    public interface IServiceWindowLauncher
    {
        /// <summary>
        /// Starts a program.
        /// </summary>
        /// <param name="fileName">The program to start.</param>
        /// <param name="arguments">Its arguments.</param>
        /// <param name="waitForExit">Whether to wait until it ends.</param>
        /// <param name="environmentVariables">Variables to set in its environment, beside the inherited ones; may be null.</param>
        /// <param name="workingDirectory">Its working directory.</param>
        /// <returns>Its exit code when waited for, else 0.</returns>
        int StartProcess(string fileName, string arguments, bool waitForExit, IDictionary<string, string> environmentVariables, string workingDirectory);
    }
}
