// Stand-in for Photon's Hashtable (ExitGames.Client.Photon).
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>Custom properties: a dictionary of keys to values.</summary>
    public class Hashtable : Dictionary<object, object>
    {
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
