// Stand-in for Unity Localization's LocalizedString (UnityEngine.Localization).
using System;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization
{
    /// <summary>A reference to one entry of a string table, set in the inspector.</summary>
    [Serializable]
    public class LocalizedString
    {
        [SerializeField]
        TableReference m_TableReference;
        [SerializeField]
        TableEntryReference m_TableEntryReference;

        public LocalizedString()
        {
        }

        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            m_TableReference = tableReference;
            m_TableEntryReference = entryReference;
        }

        /// <summary>The text as a finished handle: callers read .Result.</summary>
        public AsyncOperationHandle<string> GetLocalizedString()
        {
            return LocalizationSettings.StringDatabase.GetLocalizedStringAsync(m_TableReference, m_TableEntryReference);
        }
    }
}
