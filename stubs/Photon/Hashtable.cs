// Stand-in for Photon's Hashtable (ExitGames.Client.Photon).
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>Custom properties: a dictionary whose indexer returns null for a missing key.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                TryGetValue(key, out object value);
                return value;
            }
            set { base[key] = value; }
        }

        /// <summary>Copies the entries of changes in; a null value removes its key.</summary>
        internal void Merge(Hashtable changes)
        {
            foreach (KeyValuePair<object, object> entry in changes)
            {
                if (entry.Value == null)
                    Remove(entry.Key);
                else
                    base[entry.Key] = entry.Value;
            }
        }
    }
}
