/*
 * Checks with xUnit the defaults of the building data and the walking, occupancy and prop rules of
 * ModStructureCitizenAnimationNode against the stubbed engine. Each test builds its own objects
 * through MakeNode, which parents the waypoints before adding the node, and sets serialized
 * private fields by reflection through SetField. Waypoints are read back with Children in
 * parenting order, so expected results can be compared by reference with Assert.Same. Warnings are
 * caught by redirecting Console.Out, where the stub writes them.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using PC.WorldView;
using UnityEngine;
using Xunit;

namespace ModsToolkit.Tests
{
    public class ModsToolkitTests
    {
        /// <summary>
        /// Parents the new object last among the parent's children, which fixes its place in the
        /// walk order.
        /// </summary>
        private static GameObject Child(Transform parent, string name)
        {
            GameObject Made = new GameObject(name);
            Made.transform.SetParent(parent);
            return Made;
        }

        // As the engine loads a prefab: children parented first, then the component added.
        private static ModStructureCitizenAnimationNode MakeNode(int waypointCount)
        {
            GameObject Holder = new GameObject("Node");
            for (int Index = 0; Index < waypointCount; Index++)
            {
                Child(Holder.transform, "Waypoint" + Index);
            }
            return Holder.AddComponent<ModStructureCitizenAnimationNode>();
        }

        /// <summary>
        /// The stub's Transform enumerates direct children in parenting order, so index 0 is the
        /// first waypoint a walk returns.
        /// </summary>
        private static Transform[] Children(Component node)
        {
            return node.transform.Cast<Transform>().ToArray();
        }

        // Sets a [SerializeField] private field as the engine's serializer does.
        private static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>
        /// Leaves the prop inactive so a test can see the node turn it on; the hide flag decides
        /// what Free does to it.
        /// </summary>
        private static GameObject AddInactiveProp(ModStructureCitizenAnimationNode node, bool hideWhenNotUsed)
        {
            GameObject Prop = new GameObject("Prop");
            Prop.SetActive(false);
            SetField(node, "_IndependentProp", Prop.AddComponent<Animator>());
            SetField(node, "_HideIndependentPropWhenNotUsed", hideWhenNotUsed);
            return Prop;
        }

        [Fact]
        public void BuildingDataStartsWithFullLimitAndEmptyCollections()
        {
            ModBuildingSegmentData Segment = new ModBuildingSegmentData();
            // Checks every public array field by reflection, so a new array field is covered too;
            // a null array fails just as a filled one does.
            foreach (FieldInfo Array in typeof(ModBuildingSegmentData).GetFields().Where(Field => Field.FieldType.IsArray))
            {
                Assert.Empty((IList)Array.GetValue(Segment));
            }

            ModBuildingData Data = new GameObject("Building").AddComponent<ModBuildingData>();
            Assert.Equal(1, Data.PercentLimit);
            Assert.Equal(1, Data.PercentLimitRandomRange.x);
            Assert.Equal(1, Data.PercentLimitRandomRange.y);
            Assert.True(Data.IsTexturedPrefab);
            // Each public generic field is cast to IList, so such fields must be list types for
            // this loop to run.
            foreach (FieldInfo List in typeof(ModBuildingData).GetFields().Where(Field => Field.FieldType.IsGenericType))
            {
                Assert.Empty((IList)List.GetValue(Data));
            }
        }

        [Fact]
        public void WalkStartsAtTheFirstGoesInHierarchyOrderAndWraps()
        {
            // With three waypoints: null gives Waypoint0, then 0 leads to 1, 1 to 2, and 2 wraps
            // back to 0.
            ModStructureCitizenAnimationNode Node = MakeNode(3);
            Transform[] Waypoints = Children(Node);
            Assert.Same(Waypoints[0], Node.GetNextWaypoint());
            Assert.Same(Waypoints[1], Node.GetNextWaypoint(Waypoints[0]));
            Assert.Same(Waypoints[2], Node.GetNextWaypoint(Waypoints[1]));
            Assert.Same(Waypoints[0], Node.GetNextWaypoint(Waypoints[2]));
        }

        [Fact]
        public void NoChildOrOneChildGivesTheStart()
        {
            ModStructureCitizenAnimationNode Empty = MakeNode(0);
            // A node with no children falls back to its own transform.
            Assert.Same(Empty.transform, Empty.GetNextWaypoint());

            ModStructureCitizenAnimationNode Single = MakeNode(1);
            Transform Only = Children(Single)[0];
            GameObject Prop = AddInactiveProp(Single, true);
            // With one child the walk stays on it, and the prop must remain inactive afterwards.
            Assert.Same(Only, Single.GetNextWaypoint(Only));
            Assert.False(Prop.activeSelf);
        }

        [Fact]
        public void UnknownWaypointWarnsAndRestartsAtTheFirst()
        {
            ModStructureCitizenAnimationNode Node = MakeNode(3);
            // Console.Out is swapped for a StringWriter around the call and restored before the
            // asserts, so test output is not swallowed.
            TextWriter Saved = Console.Out;
            StringWriter Output = new StringWriter();
            Console.SetOut(Output);
            Transform Next = Node.GetNextWaypoint(new GameObject("Stranger").transform);
            Console.SetOut(Saved);
            Assert.Same(Children(Node)[0], Next);
            // The expected text relies on the stub's ToString giving the bare object names.
            Assert.Contains("Warning: Stranger is not a child of Node!", Output.ToString());
        }

        [Fact]
        public void LaterChildrenCountOnlyWhenForcedAndMovementNeedsTwo()
        {
            ModStructureCitizenAnimationNode Node = MakeNode(0);
            // Late is parented after the component was added, so an unforced call still finds no
            // children and gives the node itself, while passing true finds Late.
            Transform Late = Child(Node.transform, "Late").transform;
            Assert.Same(Node.transform, Node.GetNextWaypoint());
            Assert.Same(Late, Node.GetNextWaypoint(null, true));
            // One child, even a forced one, is not enough for movement.
            Assert.False(Node.HasMovementWaypoints());

            Child(Node.transform, "Later");
            // Two late children give movement only when forced.
            Assert.False(Node.HasMovementWaypoints());
            Assert.True(Node.HasMovementWaypoints(true));
        }

        [Fact]
        public void OccupyAndFreeFlipAvailabilityWithoutProp()
        {
            // No prop is set here, so Occupy and Free must cope with an empty _IndependentProp.
            ModStructureCitizenAnimationNode Node = MakeNode(0);
            Node.Occupy();
            Assert.False(Node.IsAvailable);
            Node.Free();
            Assert.True(Node.IsAvailable);
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void WalkingShowsThePropAndFreeHidesItOnlyWhenSet(bool hideWhenNotUsed, bool activeAfterFree)
        {
            ModStructureCitizenAnimationNode Node = MakeNode(2);
            GameObject Prop = AddInactiveProp(Node, hideWhenNotUsed);
            // Going from null to the first waypoint leaves the prop hidden; only the step from
            // First onward shows it.
            Transform First = Node.GetNextWaypoint();
            Assert.False(Prop.activeSelf);
            Node.GetNextWaypoint(First);
            Assert.True(Prop.activeSelf);

            // Free hides the prop only when hideWhenNotUsed is true; in the other case it stays
            // showing.
            Node.Free();
            Assert.Equal(activeAfterFree, Prop.activeSelf);
        }

        [Fact]
        public void CustomWaypointTriggersAreReadFromTheReturnedWaypoint()
        {
            ModStructureCitizenAnimationNode Node = MakeNode(2);
            Transform[] Waypoints = Children(Node);
            // Only Waypoint1 gets the override, and its trigger names are read from whatever
            // GetNextWaypoint returns after Waypoint0.
            ModStructureCitizenAnimationNodeCustomWaypoint Custom = Waypoints[1].gameObject.AddComponent<ModStructureCitizenAnimationNodeCustomWaypoint>();
            SetField(Custom, "_WalkingToThisWaypointAnimationTriggerName", "Crouch");
            SetField(Custom, "_ArriveOnPlaceAnimationTriggerName", "Kneel");

            ModStructureCitizenAnimationNodeCustomWaypoint Found = Node.GetNextWaypoint(Waypoints[0]).gameObject.GetComponent<ModStructureCitizenAnimationNodeCustomWaypoint>();
            Assert.Equal("Crouch", Found.WalkingToThisWaypointAnimationTriggerName);
            Assert.Equal("Kneel", Found.ArriveOnPlaceAnimationTriggerName);
        }
    }
}
