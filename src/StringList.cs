/*
 * Component holding a serialized string array, with a count and a read-only indexer that throws on
 * an out-of-range index, just as the array does.
 */
using UnityEngine;

namespace Brasanix
{
    [System.Serializable]
    public class StringList : MonoBehaviour
    {
        public string[] strings;

        public int Count { get { return strings.Length; } }

        public string this[int index] { get { return strings[index]; } }
    }
}
