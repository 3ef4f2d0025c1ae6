// Stand-in for System.Management off Windows.
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace System.Management
{
    /// <summary>
    /// A WMI instance, stored as one JSON file of its properties.
    /// </summary>
    public class ManagementObject : ManagementBaseObject
    {
        private static readonly JsonSerializerOptions FileOptions = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };
        private readonly string _file;

        internal ManagementObject(string file)
        {
            _file = file;
        }

        /// <summary>
        /// Stores the instance.
        /// </summary>
        public void Put()
        {
            File.WriteAllText(_file, JsonSerializer.Serialize(Properties, FileOptions));
        }

        /// <summary>
        /// Deletes the instance.
        /// </summary>
        public void Delete()
        {
            File.Delete(_file);
        }

        internal static ManagementObject Load(string file)
        {
            var instance = new ManagementObject(file);
            foreach (var property in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
            {
                instance[property.Key] = ToValue(property.Value);
            }

            return instance;
        }

        /// <summary>
        /// Array properties come back only as string arrays in this stub, while WMI keeps each
        /// array's element type, such as integer arrays.
        /// </summary>
        private static object ToValue(JsonElement value) => value.ValueKind switch
        {
            JsonValueKind.String => value.GetString(),
            JsonValueKind.True or JsonValueKind.False => value.GetBoolean(),
            JsonValueKind.Number => value.TryGetInt32(out int number) ? number : value.TryGetInt64(out long longNumber) ? (object)longNumber : value.GetDouble(),
            JsonValueKind.Array => value.EnumerateArray().Select(item => item.GetString()).ToArray(),
            _ => null,
        };
    }
}
