/*
 * Starts a program directly, without the shell, in the given working directory and with extra
 * environment variables, and can wait for it so as to return its exit code.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Torritix.SupportAssist.Client.Utilities.Contracts;

namespace Torritix.SupportAssist.Client.Utilities
{
    /// <inheritdoc />
    public class ServiceWindowLauncher : IServiceWindowLauncher
    {
        /// <inheritdoc />
        public int StartProcess(string fileName, string arguments, bool waitForExit, IDictionary<string, string> environmentVariables, string workingDirectory)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                WorkingDirectory = workingDirectory,
            };
            // A null dictionary adds no variables, and each given variable replaces any inherited
            // value of the same name.
            foreach (var variable in environmentVariables ?? new Dictionary<string, string>())
            {
                startInfo.Environment[variable.Key] = variable.Value;
            }

            using var process = Process.Start(startInfo);
            // When not waiting, 0 is returned at once, and disposing the Process object does not
            // end the started program.
            if (!waitForExit)
            {
                return 0;
            }

            process.WaitForExit();
            return process.ExitCode;
        }
    }
}
