/*
 * Stores two serialized animation trigger names for a waypoint, one played while walking toward it
 * and one on arrival, exposed as read-only properties.
 */
using UnityEngine;

namespace PC.WorldView
{
    public class ModStructureCitizenAnimationNodeCustomWaypoint : MonoBehaviour
    {
        [SerializeField]
        private string _WalkingToThisWaypointAnimationTriggerName;
        [SerializeField]
        private string _ArriveOnPlaceAnimationTriggerName;
        public string WalkingToThisWaypointAnimationTriggerName
        { get { return _WalkingToThisWaypointAnimationTriggerName; } }
        public string ArriveOnPlaceAnimationTriggerName
        { get { return _ArriveOnPlaceAnimationTriggerName; } }
    }
}
