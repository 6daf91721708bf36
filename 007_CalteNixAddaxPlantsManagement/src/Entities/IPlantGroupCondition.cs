namespace CalteNix.Addax.PlantsManagement.Entities
{
    /// <summary>
    /// A group is itself a PlantCondition, so groups can be nested inside other groups through
    /// AddCondition.
    /// </summary>
    public interface IPlantGroupCondition : PlantCondition
    {
        /// <summary>
        /// Add the specified condition to this list of condition for this group.
        /// </summary>
        /// <param name="condition">Condition to add.</param>
        void AddCondition(PlantCondition condition);

        /// <summary>
        /// Indicates whether some condition were added to this group.
        /// </summary>
        bool HasChildren { get; }
    }
}
