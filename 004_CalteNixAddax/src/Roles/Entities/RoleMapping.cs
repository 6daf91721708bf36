/*
 * Maps Role to the ROLE table with Name and Rules columns, and returns ROLE_ID_SEQ from the
 * getSeqName override that EntityMap declares.
 */
using FluentNHibernate.Mapping;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Roles.Entities
{
    public class RoleMapping : EntityMap<Role>
    {
        public RoleMapping()
        {
            Table("ROLE");
            Map(r => r.Name);
            Map(r => r.Rules);
        }

        public override string getSeqName()
        {
            return "ROLE_ID_SEQ";
        }
    }
}
