/*
 * Lets NHibernate map a nullable ulong onto one signed 64-bit column, converting to long on write
 * and back to ulong on read, with database null and C# null mapped to each other. Because the type
 * reports itself as immutable, copying, caching and merging all hand back the same object.
 */
using System;
using System.Data;
using System.Data.Common;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// Stores a nullable ulong (the entity ids) in a signed 64-bit column (Firebird BIGINT)
    /// </summary>
    [Serializable]
    public class ULongMapType : IUserType
    {
        public SqlType[] SqlTypes
        {
            get { return new[] { SqlTypeFactory.Int64 }; }
        }

        public Type ReturnedType
        {
            get { return typeof(ulong?); }
        }

        public bool IsMutable
        {
            get { return false; }
        }

        public new bool Equals(object x, object y)
        {
            return object.Equals(x, y);
        }

        public int GetHashCode(object x)
        {
            return x == null ? 0 : x.GetHashCode();
        }

        public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            object value = rs[names[0]];
            if (value == null || value == DBNull.Value)
                return null;
            // Convert.ToUInt64 throws OverflowException for a negative column value such as -1.
            return (ulong?)Convert.ToUInt64(value);
        }

        public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            var parameter = (IDataParameter)cmd.Parameters[index];
            // A ulong above long.MaxValue, such as 9223372036854775808, makes Convert.ToInt64
            // throw OverflowException, so only values up to long.MaxValue can be written.
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = Convert.ToInt64(value);
        }

        public object DeepCopy(object value)
        {
            return value;
        }

        public object Replace(object original, object target, object owner)
        {
            return original;
        }

        public object Assemble(object cached, object owner)
        {
            return cached;
        }

        public object Disassemble(object value)
        {
            return value;
        }
    }
}
