// Stand-in for Unity Localization's TableReference and TableEntryReference (UnityEngine.Localization.Tables).
using System;

namespace UnityEngine.Localization.Tables
{
    /// <summary>Names a string table by its collection name, e.g. "UI Text".</summary>
    [Serializable]
    public struct TableReference
    {
        [SerializeField]
        string m_TableCollectionName;

        public string TableCollectionName => m_TableCollectionName;

        public static implicit operator TableReference(string tableCollectionName)
        {
            return new TableReference { m_TableCollectionName = tableCollectionName };
        }
    }

    /// <summary>Names an entry of a table by its key.</summary>
    [Serializable]
    public struct TableEntryReference
    {
        [SerializeField]
        string m_Key;

        public string Key => m_Key;

        public static implicit operator TableEntryReference(string key)
        {
            return new TableEntryReference { m_Key = key };
        }
    }
}
