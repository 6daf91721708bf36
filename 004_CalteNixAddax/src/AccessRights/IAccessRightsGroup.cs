/*
 * Contract for building a group access-right tree, optionally under a given parent.
 */
namespace CalteNix.Addax.AccessRights
{
    public interface IAccessRightsGroup
    {
        AccessRight GetGroupAccessRight(AccessRight parent = null);
    }
}
