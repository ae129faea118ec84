// Stand-in for Unity Localization's LocalizationSettings and LocalizedStringDatabase (UnityEngine.Localization.Settings).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization.Settings
{
    public class LocalizationSettings
    {
        public static LocalizedStringDatabase StringDatabase { get; } = new LocalizedStringDatabase();
    }

    /// <summary>
    /// Reads the English string tables shipped as data files:
    /// Resources/Localization/&lt;table name&gt;.json beside the program, one flat JSON object each.
    /// </summary>
    public class LocalizedStringDatabase
    {
        readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

        public AsyncOperationHandle<string> GetLocalizedStringAsync(TableReference tableReference, TableEntryReference tableEntryReference, params object[] arguments)
        {
            // Unlike Unity Localization, which loads tables through Addressables and may hand back
            // a pending handle, this stub looks the text up right away, so the handle is already
            // done.
            return new AsyncOperationHandle<string>(GetLocalizedString(tableReference, tableEntryReference, arguments));
        }

        /// <summary>The entry's text, formatted with the arguments ({0}...) when there are any.</summary>
        public string GetLocalizedString(TableReference tableReference, TableEntryReference tableEntryReference, params object[] arguments)
        {
            string table = tableReference.TableCollectionName;
            string key = tableEntryReference.Key;
            if (key == null || !Table(table).TryGetValue(key, out string text))
                return "No translation found for '" + key + "' in " + table;
            if (arguments != null && arguments.Length > 0)
                text = string.Format(CultureInfo.InvariantCulture, text, arguments);
            return text;
        }

        Dictionary<string, string> Table(string name)
        {
            name = name ?? "";
            if (tables.TryGetValue(name, out Dictionary<string, string> table))
                return table;
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", name + ".json");
            table = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
            tables[name] = table;
            return table;
        }
    }
}
