/*
 * Tests the condition classes the catalogue filter is built from. Group conditions hold children
 * added with AddCondition and check a plant against them. Simple conditions take a selector over a
 * Plant and compare its result with a stored value or range. The outer class only holds shared
 * helpers; the nested classes are the fixtures, and as nested types they can call its private
 * static methods.
 */
using System.Collections.Generic;
using CalteNix.Addax.PlantsManagement.Entities;
using NUnit.Framework;

namespace CalteNix.Tests.Plants
{
    /// <summary>
    /// The building blocks of the catalogue filter: groups combine child conditions with AND / OR,
    /// the simple conditions test one plant value.
    /// </summary>
    public class PlantConditionTests
    {
        private static Plant CreatePlant()
        {
            // The values the simple conditions test: Pbr true, Height10Y 2.5 and a distance range
            // from 1 to 3.
            return new Plant
                {
                    ProductName = "Acer palmatum",
                    Pbr = true,
                    Height10Y = 2.5,
                    DistanceBetweenFrom = 1,
                    DistanceBetweenTo = 3
                };
        }

        private static PlantCondition Passing()
        {
            // Passes because the selector's true equals the expected true; Failing below compares
            // true with false.
            return new SimpleBoolCondition(plant => true, true);
        }

        private static PlantCondition Failing()
        {
            return new SimpleBoolCondition(plant => true, false);
        }

        [TestFixture]
        public class GroupAnd
        {
            [Test]
            public void EmptyGroupPassesAndHasNoChildren()
            {
                var group = new GroupAndCondition();

                Assert.That(group.HasChildren, Is.False);
                // An empty AND group has nothing that can fail, so it passes.
                Assert.That(group.Verify(CreatePlant()), Is.True);
            }

            [Test]
            public void PassesOnlyWhenEveryChildPasses()
            {
                var allPass = new GroupAndCondition();
                allPass.AddCondition(Passing());
                allPass.AddCondition(Passing());
                var oneFails = new GroupAndCondition();
                oneFails.AddCondition(Passing());
                oneFails.AddCondition(Failing());

                Assert.That(allPass.HasChildren, Is.True);
                Assert.That(allPass.Verify(CreatePlant()), Is.True);
                Assert.That(oneFails.Verify(CreatePlant()), Is.False);
            }

            [Test]
            public void StopsAtTheFirstFailingChild()
            {
                var visited = new List<int>();
                var group = new GroupAndCondition();
                // The first selector returns false against an expected true, so that child fails
                // and the second selector never runs; the visited list records which selectors
                // ran.
                group.AddCondition(new SimpleBoolCondition(plant => { visited.Add(1); return false; }, true));
                group.AddCondition(new SimpleBoolCondition(plant => { visited.Add(2); return true; }, true));

                group.Verify(CreatePlant());

                Assert.That(visited, Is.EqualTo(new[] { 1 }));
            }
        }

        [TestFixture]
        public class GroupOr
        {
            [Test]
            public void EmptyGroupFailsAndHasNoChildren()
            {
                var group = new GroupOrCondition();

                Assert.That(group.HasChildren, Is.False);
                // An empty OR group has nothing that can pass, so it fails.
                Assert.That(group.Verify(CreatePlant()), Is.False);
            }

            [Test]
            public void PassesWhenAnyChildPasses()
            {
                var oneFails = new GroupOrCondition();
                oneFails.AddCondition(Failing());
                oneFails.AddCondition(Passing());
                var allFail = new GroupOrCondition();
                allFail.AddCondition(Failing());
                allFail.AddCondition(Failing());

                Assert.That(oneFails.Verify(CreatePlant()), Is.True);
                Assert.That(allFail.HasChildren, Is.True);
                Assert.That(allFail.Verify(CreatePlant()), Is.False);
            }

            [Test]
            public void GroupsNestInsideOtherGroups()
            {
                var inner = new GroupOrCondition();
                inner.AddCondition(Failing());
                inner.AddCondition(Passing());
                var outer = new GroupAndCondition();
                outer.AddCondition(Passing());
                // Groups are conditions themselves, so the OR group (false or true, so true) is
                // the AND group's second child, and true and true gives true.
                outer.AddCondition(inner);

                Assert.That(outer.Verify(CreatePlant()), Is.True);
            }
        }

        [TestFixture]
        public class SimpleBool
        {
            [TestCase(true, true)]
            [TestCase(false, false)]
            public void PassesWhenTheFlagEqualsTheExpectedValue(bool expected, bool result)
            {
                // Pbr is true, so expecting true passes and expecting false fails.
                var condition = new SimpleBoolCondition(plant => plant.Pbr, expected);

                Assert.That(condition.Verify(CreatePlant()), Is.EqualTo(result));
            }
        }

        [TestFixture]
        public class SimpleStringContain
        {
            [TestCase("ACER P", true)]
            [TestCase("quercus", false)]
            public void MatchesASubstringIgnoringCase(string contained, bool result)
            {
                // "ACER P" is found in "Acer palmatum" only because case is ignored; the space
                // must still match.
                var condition = new SimpleStringContainCondition(plant => plant.ProductName, contained);

                Assert.That(condition.Verify(CreatePlant()), Is.EqualTo(result));
            }
        }

        [TestFixture]
        public class DoubleBetween
        {
            [TestCase(2.5, 2.5, true)]
            [TestCase(2.6, 3.0, false)]
            [TestCase(1.0, 2.4, false)]
            [TestCase(null, 2.5, true)]
            [TestCase(2.5, null, true)]
            [TestCase(null, null, true)]
            public void ChecksAnInclusiveRangeWithOpenNullBounds(double? from, double? till, bool result)
            {
                // Bounds are inclusive, so 2.5 to 2.5 holds 2.5, and a null bound leaves that side
                // open.
                var condition = new DoubleBetweenCondition(plant => plant.Height10Y, from, till);

                Assert.That(condition.Verify(CreatePlant()), Is.EqualTo(result));
            }
        }

        [TestFixture]
        public class DoubleInside
        {
            [TestCase(2.0, true)]
            [TestCase(1.0, false)]
            [TestCase(3.0, false)]
            [TestCase(null, false)]
            public void ChecksAValueStrictlyInsideThePlantsOwnRange(double? value, bool result)
            {
                // The plant's range is 1 to 3 with both ends excluded, so only 2.0 passes, and a
                // null value never passes.
                var condition = new DoubleInsideCondition(plant => plant.DistanceBetweenFrom, plant => plant.DistanceBetweenTo, value);

                Assert.That(condition.Verify(CreatePlant()), Is.EqualTo(result));
            }
        }
    }
}
