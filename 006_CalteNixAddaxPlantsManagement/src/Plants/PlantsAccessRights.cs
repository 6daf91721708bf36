/*
 * Builds a small tree of AccessRight objects for plants: a group node with three child rights for
 * browsing, editing and creating, each with a fixed Guid identifier and a name. The static
 * factories can also be called alone with an optional parent, while GetGroupAccessRight wires the
 * whole tree.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.AccessRights;

namespace CalteNix.Addax.PlantsManagement.Plants
{
  public class PlantsAccessRights : IAccessRightsGroup
  {
    public static AccessRight GetPlantsEditAccessRight(AccessRight parent = null)
    {
      return new AccessRight
      {
        Active = false,
        Name = "PlantsEdit",
        Identifier = new Guid("29BF6152-74F3-45AD-AA64-D50154A34880"),
        Parent = parent
      };
    }

    public static AccessRight GetPlantsBrowseAccessRight(AccessRight parent = null)
    {
      return new AccessRight
      {
        Active = false,
        Name = "PlantsBrowse",
        Identifier = new Guid("7A7E576B-8AC7-4981-8A0E-55E2CBA4BF16"),
        Parent = parent
      };
    }

    public static AccessRight GetPlantsCreateAccessRight(AccessRight parent = null)
    {
      return new AccessRight
      {
        Active = false,
        Name = "PlantsCreate",
        Identifier = new Guid("5A04049E-DB5C-4CB5-A67D-C3632A61CD8D"),
        Parent = parent
      };
    }

    public AccessRight GetGroupAccessRight(AccessRight parent = null)
    {
      // Every node in the tree starts with Active set to false, and each call builds new
      // instances, so callers never share nodes.
      var result = new AccessRight
      {
        Active = false,
        Name = "PlantsAccessRights",
        Identifier = new Guid("D06701F3-92D2-47A0-9422-B222DC6D69EE"),
        Parent = parent
      };

      // Children is assigned only after result exists because each child takes result as its
      // Parent, so the links run both ways.
      result.Children = new List<AccessRight>
        {
          GetPlantsBrowseAccessRight(result),
          GetPlantsEditAccessRight(result),
          GetPlantsCreateAccessRight(result)
        };

      return result;
    }
  }
}
