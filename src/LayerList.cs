/*
 * Component holding the serialized pattern list that LevelGenerator filters, with entry 0 used as
 * its fallback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brasanix
{
    [System.Serializable]
    public class LayerList : MonoBehaviour
    {
        public List<PatternData> layerList;

        public int Count { get { return layerList.Count; } }
    }
}
