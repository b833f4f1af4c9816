/*
 * Builds a workshop building and a work spot by hand, in the order a loaded prefab would, sets
 * their serialized private fields by reflection, then drives the components and prints what they
 * report. The building half fills ModBuildingData's segments, prints its limit defaults and fires
 * its finalized event once. The spot half occupies a ModStructureCitizenAnimationNode, walks five
 * steps by feeding each returned waypoint back into GetNextWaypoint, tries a transform that is not
 * a child, then frees the node, printing the prop's state along the way.
 */
using System;
using System.Reflection;
using PC.WorldView;
using UnityEngine;
using UnityEngine.Events;

namespace ModsToolkit.Example
{
    // Plays the game's part: builds the objects as a loaded prefab would, then calls the components.
    public static class Program
    {
        private static GameObject Child(Transform parent, string name)
        {
            GameObject Made = new GameObject(name);
            Made.transform.SetParent(parent);
            return Made;
        }

        private static void SetField(object target, string field, object value)
        {
            // GetField returns null when the name matches no non-public instance field, so a
            // misspelt field name fails here with a NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        public static void Main()
        {
            GameObject Building = new GameObject("Workshop");
            ModBuildingData Data = Building.AddComponent<ModBuildingData>();
            Data.Segments = new[]
            {
                new ModBuildingSegmentData { Percent = 0.25f },
                new ModBuildingSegmentData
                {
                    Percent = 0.75f,
                    Modules = new[] { new GameObject("Walls"), new GameObject("Roof") },
                    ExclusiveModules = new[] { new GameObject("Chimney") },
                    Scaffoldings = new[] { new GameObject("Scaffolding") }
                }
            };
            Data.OnFinalizedConstructionEvent = new UnityEvent();
            // The first segment sets none of its arrays, so reading their Length relies on them
            // starting as empty arrays, as the tests check.
            foreach (ModBuildingSegmentData Segment in Data.Segments)
            {
                Console.WriteLine("Segment at {0}: {1} modules, {2} exclusive modules, {3} scaffoldings", Segment.Percent, Segment.Modules.Length, Segment.ExclusiveModules.Length, Segment.Scaffoldings.Length);
            }
            Console.WriteLine("PercentLimit {0}, PercentLimitRandomRange ({1}, {2})", Data.PercentLimit, Data.PercentLimitRandomRange.x, Data.PercentLimitRandomRange.y);
            Data.OnFinalizedConstructionEvent.AddListener(() => Console.WriteLine("{0}: construction finalized", Data.name));
            // Runs the single listener, printing "Workshop: construction finalized", because the
            // stub's Component.name reads the GameObject's name.
            Data.OnFinalizedConstructionEvent.Invoke();

            // Stool, Shelf and Crate are parented before the node component is added, the order
            // the tests' MakeNode uses, since children added later count only when forced.
            GameObject Spot = Child(Building.transform, "Workbench");
            Child(Spot.transform, "Stool");
            ModStructureCitizenAnimationNodeCustomWaypoint Custom = Child(Spot.transform, "Shelf").AddComponent<ModStructureCitizenAnimationNodeCustomWaypoint>();
            SetField(Custom, "_WalkingToThisWaypointAnimationTriggerName", "Tiptoe");
            SetField(Custom, "_ArriveOnPlaceAnimationTriggerName", "ReachUp");
            Child(Spot.transform, "Crate");
            ModStructureCitizenAnimationNode Node = Spot.AddComponent<ModStructureCitizenAnimationNode>();
            GameObject Prop = new GameObject("Saw");
            // The prop starts inactive so the printed activeSelf shows when the node turns it on
            // or off.
            Prop.SetActive(false);
            SetField(Node, "_AnimationTriggerName", "Saw");
            SetField(Node, "_IndependentProp", Prop.AddComponent<Animator>());
            SetField(Node, "_HideIndependentPropWhenNotUsed", true);

            Node.Occupy();
            Console.WriteLine("Occupied: IsAvailable {0}, HasMovementWaypoints {1}", Node.IsAvailable, Node.HasMovementWaypoints());
            Transform Current = null;
            // By the tests' expectations, five steps over three children give Stool, Shelf, Crate,
            // Stool, Shelf, wrapping after the last.
            for (int Step = 1; Step <= 5; Step++)
            {
                Current = Node.GetNextWaypoint(Current);
                // GetComponent gives null for waypoints without the override, so those print the
                // node's own trigger; only Shelf carries one.
                ModStructureCitizenAnimationNodeCustomWaypoint Override = Current.gameObject.GetComponent<ModStructureCitizenAnimationNodeCustomWaypoint>();
                Console.WriteLine("Step {0}: walks to {1}{2}, plays {3}; prop active {4}", Step, Current,
                    Override != null ? " playing " + Override.WalkingToThisWaypointAnimationTriggerName : "",
                    Override != null ? Override.ArriveOnPlaceAnimationTriggerName : Node.AnimationTriggerName, Prop.activeSelf);
            }
            // By the tests, a transform that is not a child logs a warning and restarts at the
            // first child, Stool.
            Console.WriteLine("After a stranger: {0}", Node.GetNextWaypoint(new GameObject("Stranger").transform));
            Node.Free();
            Console.WriteLine("Freed: IsAvailable {0}, prop active {1}", Node.IsAvailable, Prop.activeSelf);
        }
    }
}
