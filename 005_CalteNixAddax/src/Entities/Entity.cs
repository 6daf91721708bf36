/*
 * Gives persistent objects a nullable numeric identity and property-change notification, and
 * compares two objects by value through reflection instead of by id. BusinessEquals unwraps an
 * NHibernate proxy and requires identical runtime types. It then checks the remaining public
 * properties in four groups: plain values with Equals, referenced entities recursively,
 * collections of entities pairwise in order, and other generic collections element by element.
 * IsBusinessCompared lets a subclass exclude properties from all of these groups, and
 * CopyValuesFrom copies every writable property except Id by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NHibernate.Proxy;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// Baseclass for all entities
    /// </summary>
	[Serializable]
    public class Entity : NotifyObjectBase, IBusinessEquatable<Entity>
    {
        /// <summary>
        /// Property-name strings passed to RaisePropertyChanged; they must match the real property
        /// names, and IdProperty is also what keeps Id out of comparison and copying.
        /// </summary>
        public const string IdProperty = "Id";
        public const string IsTransientProperty = "IsTransient";
        public const string StatusProperty = "Status";

        #region fields
        /// <summary>
        /// Null while the object has no assigned id; IsTransient is derived from it.
        /// </summary>
        private ulong? id;
        #endregion
        /// <summary>
        /// default constructor
        /// </summary>
        public Entity()
        {
            id = null;
        }


        /// <summary>
        /// The entity's id
        /// </summary>
        public virtual ulong? Id
        {
            get { return id; }
            set
            {
                if (id == value) return;
                id = value;
                RaisePropertyChanged(IdProperty);
                // IsTransient has no setter of its own, so its change is announced here whenever
                // Id changes; for example, going from null to 5 raises both names.
                RaisePropertyChanged(IsTransientProperty);
            }
        }


        /// <summary>
        /// gibt an ob das Entity in der Datenbank besteht
        /// </summary>
        public virtual bool IsTransient
        {
            get { return !Id.HasValue; }
        }

        /// <summary>
        /// vergleicht zwei objekte
        /// </summary>
        /// <param name="other">das andere objekt</param>
        /// <returns>true wenn gleich<br/>
        ///          false wenn ungleich
        /// </returns>
        public virtual bool BusinessEquals(Entity other)
        {

            if (other == null)
                return false;

            // A lazy proxy has a generated runtime type, so it is loaded and replaced by the real
            // object first; otherwise the type check below would fail for equal entities.
            if (other is INHibernateProxy)
            {
                ((INHibernateProxy)other).HibernateLazyInitializer.Initialize();
                other = (Entity)((INHibernateProxy)other).HibernateLazyInitializer.GetImplementation();
            }
            Type t = other.GetType();

            // Objects of different classes, including a subclass and its base class, are never
            // business-equal.
            if (GetType() != t)
                return false;

            // Non-entity properties other than Id that the subclass allows; the generic ones among
            // them are split off again below.
            List<PropertyInfo> properties = GetType().GetProperties().Where(pr => !pr.Name.Equals(IdProperty)).Where(IsBusinessCompared).
                                                              Where(pr => !(typeof(Entity).IsAssignableFrom(pr.PropertyType))).ToList();
            // Types without generic arguments, such as string or decimal, and nullable types are
            // compared with Equals; two nulls count as equal, and a null on this side alone counts
            // as unequal.
            if (!properties.Where(pi => pi.PropertyType.GetGenericArguments().Length == 0 || Nullable.GetUnderlyingType(pi.PropertyType) != null).
                All(pi => pi.GetValue(this, null) == null && pi.GetValue(other, null) == null ||
                    pi.GetValue(this, null) != null && pi.GetValue(this, null).Equals(pi.GetValue(other, null))))
                return false;

            List<PropertyInfo> entityProperties = t.GetProperties().Where(pr => !pr.Name.Equals(IdProperty)).Where(IsBusinessCompared).
                                           Where(pr => (typeof(Entity).IsAssignableFrom(pr.PropertyType))).ToList();
            // Referenced entities are compared recursively by BusinessEquals, so two rows with
            // different ids but equal values match; this is why IsBusinessCompared can drop
            // properties that point back to the comparing entity.
            if (!entityProperties.
                All(pi => pi.GetValue(this, null) == null && pi.GetValue(other, null) == null ||
                    pi.GetValue(this, null) != null &&
                    ((Entity)pi.GetValue(this, null)).BusinessEquals((Entity)pi.GetValue(other, null))))
                return false;


            // Generic properties whose first type argument is an entity type are treated as entity
            // collections and matched in order with CollectionsEqual.
            if (!properties.Where(pi => pi.PropertyType.GetGenericArguments().Length != 0 && (typeof(Entity).IsAssignableFrom(pi.PropertyType.GetGenericArguments().First()))).
                All(pi => CollectionsEqual(pi.GetValue(this, null), pi.GetValue(other, null))))
                return false;

            // The remaining generic properties are compared element by element; a nullable value
            // such as decimal? also lands here, but it is not IEnumerable, so both sides cast to
            // null and the check passes, leaving the result to the test at the first group.
            if (!properties.Where(pi => pi.PropertyType.GetGenericArguments().Length != 0 && !(typeof(Entity).IsAssignableFrom(pi.PropertyType.GetGenericArguments().First()))).
                All(pi => CollectionsEqualSimple(pi.GetValue(this, null), pi.GetValue(other, null),
                                                 pi.PropertyType.GetGenericArguments().First())))
                return false;

            return true;
        }

        protected bool CollectionsEqualSimple(object collection, object otherCollection, Type type)
        {
            var enumerable = collection as System.Collections.IEnumerable;
            var otherEnumerable = otherCollection as System.Collections.IEnumerable;

            // The same instance, or null on both sides (which includes non-enumerable values),
            // counts as equal.
            if (enumerable == otherEnumerable)
                return true;
            if (enumerable == null || otherEnumerable == null)
                return false;

            var enumerator = enumerable.GetEnumerator();
            var otherEnumerator = otherEnumerable.GetEnumerator();

            // Walks both sequences in step: a shorter other sequence fails inside the loop and a
            // longer one fails at the final MoveNext, so both order and length matter.
            while (enumerator.MoveNext())
            {
                if (!otherEnumerator.MoveNext())
                    return false;
                if (!(enumerator.Current.Equals(otherEnumerator.Current)))
                    return false;
            }
            if (otherEnumerator.MoveNext())
                return false;
            return true;
        }

        /// <summary>
        /// Whether BusinessEquals compares the property; an entity leaves out what points back to
        /// the entity that compares it, or what loads only lazily.
        /// </summary>
        protected virtual bool IsBusinessCompared(PropertyInfo property)
        {
            return true;
        }

        protected bool CollectionsEqual(object collection, object otherCollection)
        {
            IEnumerable<Entity> enumerable = collection as IEnumerable<Entity>;
            IEnumerable<Entity> otherEnumerable = otherCollection as IEnumerable<Entity>;

            if (enumerable == otherEnumerable)
                return true;
            if (enumerable == null || otherEnumerable == null)
                return false;

            // Counting first lets the loop advance the other enumerator without checking its
            // result; for example, lists of 2 and 3 items fail here.
            if (enumerable.Count() != otherEnumerable.Count())
                return false;

            var enumerator = enumerable.GetEnumerator();
            var otherEnumerator = otherEnumerable.GetEnumerator();

            while (enumerator.MoveNext())
            {
                otherEnumerator.MoveNext();
                // Elements are paired by position, so equal items in a different order make the
                // collections unequal.
                if (!enumerator.Current.BusinessEquals(otherEnumerator.Current))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Invokes the setter for each property of the specifed <see cref="Entity"/>
        /// </summary>
        public virtual void CopyValuesFrom(Entity other)
        {
            // Properties come from the source's type and are set on this object, so this must be
            // an instance of that type or a subclass for SetValue to accept it.
            Type t = other.GetType();

            var properties = (t.GetProperties().Where(pr => pr.Name != IdProperty)).ToList();
            foreach (var prop in properties)
            {
                // Read-only properties such as IsTransient are skipped; reference values are
                // assigned as they are, so both objects then share the same referenced entities
                // and collections.
                if (prop.CanWrite)
                {
                    prop.SetValue(this, prop.GetValue(other, null), null);
                }
            }
        }

    }
}
