/*
 * Fluent NHibernate mapping that stores a Counter's number, current value, reset type (kept as a
 * string) and last reset date as plain columns.
 */
namespace CalteNix.Addax.Documents.Entities
{
    using FluentNHibernate.Mapping;
    using CalteNix.Addax.Entities;

    public class CounterMapping : EntityMap<Counter>
    {
        public CounterMapping()
        {
            Map(c => c.CounterNumber);
            Map(c => c.CurrentValue);
            Map(c => c.ResetTypeAsString);
            Map(c => c.LastResetDate);
        }
    }
}
