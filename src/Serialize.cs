/*
 * Keeps key-value pairs in a list that Unity's serializer can store, and derives a lookup
 * Dictionary from it on demand.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Serialize
{
    /// <summary>
    /// A dictionary kept as a serializable list of pairs. SetValue edits the list and Apply
    /// rebuilds the dictionary that GetTable returns.
    /// </summary>
    [System.Serializable]
    public class TableBase<TKey, TValue, TPair> where TPair : KeyAndValue<TKey, TValue>, new()
    {
        [SerializeField]
        private List<TPair> list = new List<TPair>();
        /// <summary>
        /// Built on the first GetTable call or by Apply; later SetValue calls show in it only after
        /// the next Apply.
        /// </summary>
        private Dictionary<TKey, TValue> table;

        public Dictionary<TKey, TValue> GetTable()
        {
            if (table == null)
            {
                Apply();
            }
            return table;
        }

        public void SetValue(TKey key, TValue value)
        {
            // Uses the default equality for TKey, so an existing key is updated in place and the
            // list never gets a second pair for it.
            TPair pair = list.FirstOrDefault(c => EqualityComparer<TKey>.Default.Equals(c.Key, key));
            if (pair == null)
            {
                pair = new TPair();
                pair.Key = key;
                list.Add(pair);
            }
            pair.Value = value;
        }

        public void Apply()
        {
            table = new Dictionary<TKey, TValue>();
            foreach (TPair pair in list)
            {
                // Indexer assignment lets a later duplicate key in the list overwrite an earlier
                // one rather than throw.
                table[pair.Key] = pair.Value;
            }
        }
    }

    [System.Serializable]
    public class KeyAndValue<TKey, TValue>
    {
        public TKey Key;
        public TValue Value;
    }
}
