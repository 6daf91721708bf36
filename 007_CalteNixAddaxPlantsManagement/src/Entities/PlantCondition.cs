namespace CalteNix.Addax.PlantsManagement.Entities
{
    /// <summary>
    /// Interface for one plant condition.
    /// </summary>
    public interface PlantCondition
    {
        /// <summary>
        /// Indicates whether the specified plant is matched by this condition.
        /// </summary>
        /// <param name="plant">Plant to verify.</param>
        /// <returns>True if the plant is matched, false otherwise.</returns>
        bool Verify(Plant plant);
    }
}
