/*
 * Marks a spot where a citizen plays an animation. It exposes its serialized settings through
 * read-only properties, tracks whether the spot is occupied, and walks its direct child transforms
 * as an ordered, looping waypoint list. Awake collects the children once. Children added later are
 * seen only after a call passes forceInitialization. Free releases the spot and may hide the
 * independent prop, while stepping past the first waypoint in GetNextWaypoint shows that prop
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ModsToolkit
{
    public class ModStructureCitizenAnimationNode : MonoBehaviour
    {
        [SerializeField]
        private string _AnimationTriggerName;
        [SerializeField]
        private List<string> _CitizenPropNames;
        [SerializeField]
        private Animator _IndependentProp;
        [SerializeField]
        private bool _FlipSide;
        [SerializeField]
        private bool _ShouldIndependentPropMoveWithCitizen;
        [SerializeField]
        private bool _ShouldBeIgnored;
        [SerializeField]
        private float _MovementSpeedMultiplier = 1f;
        [SerializeField]
        private List<GameObject> _BuildingPropsToDeactivate;
        [SerializeField]
        private bool _AllowYPositionChanges;
        [SerializeField]
        private bool _HideIndependentPropWhenNotUsed;

        public string AnimationTriggerName
        { get { return _AnimationTriggerName; } }
        public List<string> CitizenPropNames
        { get { return _CitizenPropNames; } }
        public Animator IndependentProp
        { get { return _IndependentProp; } }
        public bool FlipSide
        { get { return _FlipSide; } }
        public bool ShouldIndependentPropMoveWithCitizen
        { get { return _ShouldIndependentPropMoveWithCitizen; } }
        public bool HideIndependentPropWhenNotUsed
        { get { return _HideIndependentPropWhenNotUsed; } }
        public bool ShouldBeIgnored
        { get { return _ShouldBeIgnored; } }
        public float MovementSpeedMultiplier
        { get { return _MovementSpeedMultiplier; } }
        public List<GameObject> BuildingPropsToDeactivate
        { get { return _BuildingPropsToDeactivate; } }
        public bool AllowYPositionChanges
        { get { return _AllowYPositionChanges; } }

        /// <summary>
        /// Starts true; Occupy clears it and Free sets it again, with nothing else in this class
        /// checking it.
        /// </summary>
        public bool IsAvailable { get; private set; } = true;

        /// <summary>
        /// Holds only direct children, in hierarchy order, and stays empty when the node has no
        /// children.
        /// </summary>
        private List<Transform> Waypoints = new List<Transform>();
        
        private void Awake()
        {
            InitializeWaypoints();
        }

        private void InitializeWaypoints()
        {
            // Clearing first keeps repeated forced initializations from adding each child twice.
            Waypoints.Clear();
            foreach (Transform Child in transform)
            {
                Waypoints.Add(Child);
            }
        }

        public void Occupy()
        {
            IsAvailable = false;
        }

        public void Free()
        {
            IsAvailable = true;
            SetIndependentProp(false);
        }

        private void SetIndependentProp(bool state)
        {
            if (IndependentProp == null)
            {
                return;
            }

            // The prop is hidden only when state is false and the hide flag is set; with state
            // false and the flag unset it stays active.
            IndependentProp.gameObject.SetActive(state || !_HideIndependentPropWhenNotUsed);
        }

        public Transform GetNextWaypoint(Transform currentWaypoint = null, bool forceInitialization = false)
        {
            if (forceInitialization)
            {
                InitializeWaypoints();
            }

            if (Waypoints == null || Waypoints.Count == 0)
            {
                // With no children, the node's own transform is the single target.
                return transform;
            }

            // A lone child, or no current waypoint, always starts at the first child, and these
            // early returns never touch the prop.
            if (Waypoints.Count == 1 || currentWaypoint == null)
            {
                return Waypoints[0];
            }

            int CurrentIndex = Waypoints.IndexOf(currentWaypoint);
            // A transform that is not a collected child logs a warning and restarts the cycle at
            // the first child.
            if (CurrentIndex == -1)
            {
                Debug.LogWarning(string.Format("{0} is not a child of {1}!", currentWaypoint, name));
                return Waypoints[0];
            }
            // Wraps around: with three waypoints, index 2 goes to 0 and index 0 goes to 1.
            if (CurrentIndex == Waypoints.Count - 1)
            {
                CurrentIndex = 0;
            }
            else
            {
                CurrentIndex++;
            }


            // Re-activates a hidden independent prop once the citizen moves on between waypoints.
            if (IndependentProp != null && !IndependentProp.isActiveAndEnabled)
            {
                SetIndependentProp(true);
            }

            return Waypoints[CurrentIndex];
        }

        public bool HasMovementWaypoints(bool forceInitialization = false)
        {
            if (forceInitialization)
            {
                InitializeWaypoints();
            }

            // Needs at least two children, since one waypoint gives nothing to move between.
            return Waypoints != null && Waypoints.Count > 1;
        }
    }
}
