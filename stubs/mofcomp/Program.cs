// Stand-in for Windows' MOF compiler (wbem\mofcomp.exe). It compiles the MOF file named by its argument into the
// System.Management stand-in's repository, and handles only what the plug-in's MOF files use: #pragma namespace,
// instance of __Namespace, class declarations and #pragma deleteinstance of a __Namespace.
using System;
using System.IO;
using System.Management;
using System.Text.RegularExpressions;

namespace Mofcomp
{
    internal static class Program
    {
        private static readonly Regex Statements = new(
            @"#pragma\s+namespace\s*\(\s*""(?<namespace>(?:[^""\\]|\\.)*)""\s*\)" +
            @"|\binstance\s+of\s+__Namespace\s*\{[^}]*?\bName\s*=\s*""(?<instance>[^""]*)""" +
            @"|\bclass\s+(?<class>\w+)" +
            @"|#pragma\s+deleteinstance\s*\(\s*""(?<delete>(?:[^""\\]|\\.)*)""\s*,\s*(?<flag>\w+)\s*\)",
            RegexOptions.IgnoreCase);

        private static int Main(string[] args)
        {
            try
            {
                string ns = @"root\default";
                foreach (Match statement in Statements.Matches(File.ReadAllText(args[0])))
                {
                    if (statement.Groups["namespace"].Success)
                    {
                        ns = Unescape(statement.Groups["namespace"].Value);
                    }
                    else if (statement.Groups["delete"].Success)
                    {
                        DeleteNamespace(ns, Unescape(statement.Groups["delete"].Value), statement.Groups["flag"].Value);
                    }
                    else
                    {
                        string name = statement.Groups["instance"].Success ? statement.Groups["instance"].Value : statement.Groups["class"].Value;
                        // A class declaration only creates an empty folder in this stub, keeping
                        // no properties or qualifiers, while the real mofcomp stores the whole
                        // class definition in WMI.
                        Directory.CreateDirectory(Repository.Folder(ns + @"\" + name));
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"mofcomp: {ex.Message}");
                return 1;
            }
        }

        private static void DeleteNamespace(string ns, string instancePath, string flag)
        {
            Match name = Regex.Match(instancePath, @"^__Namespace\.Name=""([^""]*)""$", RegexOptions.IgnoreCase);
            if (!name.Success)
            {
                throw new NotSupportedException($"Only a __Namespace can be deleted: {instancePath}");
            }

            string folder = Repository.Folder(ns + @"\" + name.Groups[1].Value);
            if (Directory.Exists(folder) || !flag.Equals("NOFAIL", StringComparison.OrdinalIgnoreCase))
            {
                Directory.Delete(folder, true);
            }
        }

        private static string Unescape(string mofString) => Regex.Replace(mofString, @"\\(.)", "$1");
    }
}
