/*
 * These classes are predicates for filtering plants, and every class here implements
 * PlantCondition.Verify. The two group classes hold child conditions that they combine with AND or
 * OR. A tree of groups and leaf tests can be built with AddCondition and checked with one Verify
 * call on the root. Each leaf condition reads a value from the plant through a selector delegate
 * given to its constructor, then compares it with stored bounds, a flag or a text fragment.
 * Children are evaluated in the order they were added, and LINQ stops at the first result that
 * decides the group.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalteNix.Addax.PlantsManagement.Entities
{
    public class GroupAndCondition : IPlantGroupCondition, PlantCondition
    {

        private IList<PlantCondition> conditionList;

        public GroupAndCondition(){
            this.conditionList = new List<PlantCondition>();        
        }
   
        public bool Verify(Plant plant)
        {
            // All returns true for an empty list, so an AND group without children matches every
            // plant. HasChildren lets callers tell that case apart.
            return conditionList.All(cond => cond.Verify(plant));
        }

        public bool HasChildren 
        { 
            get 
            {
                return conditionList.Count > 0;
            } 
        }

        public void AddCondition(PlantCondition condition)
        {
            conditionList.Add(condition);
        }
    }
    public class GroupOrCondition : IPlantGroupCondition, PlantCondition
    {
        public IList<PlantCondition> conditionList;

        public GroupOrCondition()
        {
            this.conditionList = new List<PlantCondition>();
        }

        public bool HasChildren
        {
            get
            {
                return conditionList.Count > 0;
            }
        }

        public bool Verify(Plant plant)
        {
            // Any returns false for an empty list, so an OR group without children rejects every
            // plant.
            return conditionList.Any(cond => cond.Verify(plant));
        }

        public void AddCondition(PlantCondition condition)
        {
            conditionList.Add(condition);
        }
    }

    public class SimpleBoolCondition : PlantCondition
    {
        readonly private Func<Plant, bool> selector;
        readonly private bool expectedValue;

        public SimpleBoolCondition(Func<Plant, bool> selector, bool expectedValue)
        {
            this.selector = selector;
            this.expectedValue = expectedValue;
        }

        public bool Verify(Plant plant)
        {
                // The selected flag is compared with the expected one, so passing false selects
                // plants where the property is false.
                return selector(plant).Equals(expectedValue);
        }

    }

    public class SimpleStringContainCondition : PlantCondition
    {

        readonly private Func<Plant, string> selector;
        readonly private string containedValue;

        public SimpleStringContainCondition(Func<Plant, string> selector, string containedValue)
        {
            this.selector = selector;
            this.containedValue = containedValue;
        }

        public bool Verify(Plant plant)
        {
            // Both sides are lower-cased with the current culture before the substring test, which
            // makes the match case-insensitive. For example, "Acer" contains "ACE". Neither the
            // selected text nor containedValue may be null, because ToLower is called on both.
            return selector(plant).ToLower().Contains(containedValue.ToLower());
        }
    }

    public class DoubleBetweenCondition : PlantCondition 
    {
        readonly private Func<Plant, double> selector;
        readonly private double? fromValue;
        readonly private double? tillValue;

        public DoubleBetweenCondition(Func<Plant, double> selector, double? fromValue, double? tillValue)
        {
            this.selector = selector;
            this.tillValue = tillValue;
            this.fromValue = fromValue;
        }

        /// <summary>
        /// Either bound may be null to leave that side open, and both ends are inclusive. For
        /// example, from 2 with till null accepts 2 and 10 but rejects 1.5.
        /// </summary>
        public bool Verify(Plant plant)
        {
            double value = selector(plant);
            if (fromValue != null && value < fromValue)
                return false;
            if (tillValue != null && value > tillValue)
                return false;
            return true;
        }

    }
    public class DoubleInsideCondition : PlantCondition
    {
        readonly private Func<Plant, double> selector;
        readonly private Func<Plant, double> selector2;
        readonly private double? expectedValue;

        public DoubleInsideCondition(Func<Plant, double> selector, Func<Plant, double> selector2, double? expectedValue)
        {
            this.selector = selector;
            this.selector2 = selector2;
            this.expectedValue = expectedValue;
        }

        /// <summary>
        /// Both ends are exclusive: with value 1 and value2 3, an expectedValue of 1 or 3 fails and
        /// 2 passes. A null expectedValue makes both lifted comparisons false, so Verify returns
        /// false.
        /// </summary>
        public bool Verify(Plant plant)
        {
            double value = selector(plant);
            double value2 = selector2(plant);
            return expectedValue > value && expectedValue < value2;
        }

    }
}
