/*
 * Holds inspector-set data for a building and has no behaviour of its own. It keeps an ordered
 * array of segment entries, an event field, flags, a grid size and percentage limits. It also
 * keeps parallel lists of audio clips and GameObjects, grouped by work, leisure, rest and
 * emergency phases. Each segment pairs a percentage with its module, exclusive-module and
 * scaffolding objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ModsToolkit
{
    public class ModBuildingData : MonoBehaviour
    {
        public ModBuildingSegmentData[] Segments;
        public UnityEvent OnFinalizedConstructionEvent;
        public bool IgnorePhaseAmbientPause;
        [Header("Building visibility related data")]
        public bool IsPrimitive;
        public Vector2Int PreferredGridSize;
        /// <summary>
        /// Defaults to 1, and the range below defaults to (1, 1), so an unedited component has
        /// equal range ends.
        /// </summary>
        public float PercentLimit = 1;
        public Vector2 PercentLimitRandomRange = Vector2.one;
        [Header("Building related ambient data")]
        public List<AudioClip> WorkPhaseAmbients = new List<AudioClip>();
        public List<AudioClip> LeisurePhaseAmbients = new List<AudioClip>();
        public List<AudioClip> RestPhaseAmbients = new List<AudioClip>();
        public List<AudioClip> ConstructionAmbients = new List<AudioClip>();
        public List<AudioClip> DeconstructionAmbients = new List<AudioClip>();
        public List<AudioClip> ScavengeAmbients = new List<AudioClip>();
        public List<AudioClip> EmergencyShiftAmbients = new List<AudioClip>();
        public bool IsTexturedPrefab = true;
        [Header("phase visibility related data")]
        public List<GameObject> ObjectsVisibleInWorkPhase = new List<GameObject>();
        public List<GameObject> ObjectsVisibleInLeisurePhase = new List<GameObject>();
        public List<GameObject> ObjectsVisibleInRestPhase = new List<GameObject>();
        public List<GameObject> ObjectsVisibleInEmergencyShift = new List<GameObject>();
    }

    [System.Serializable]
    public class ModBuildingSegmentData
    {
        public float Percent;
        /// <summary>
        /// All three arrays start empty rather than null, so iterating a newly created segment
        /// simply sees zero items.
        /// </summary>
        public GameObject[] Modules = new GameObject[0];
        public GameObject[] ExclusiveModules = new GameObject[0];
        public GameObject[] Scaffoldings = new GameObject[0];
    }
}
