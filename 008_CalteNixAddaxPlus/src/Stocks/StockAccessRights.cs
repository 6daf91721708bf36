/*
 * Defines the stock access-right group and its two child rights for browsing and editing stock.
 * Each call creates new, inactive AccessRight objects with fixed GUIDs, linked to the given
 * parent.
 */
using System;
using CalteNix.Addax.AccessRights;

namespace CalteNix.Addax.Plus.Stocks {
    class StockAccessRights :IAccessRightsGroup{
        /// <summary>
        /// Parent defaults to null, which gives a top-level right when the method is called on its
        /// own.
        /// </summary>
        static public AccessRight GetStockBrowseAccessRight(AccessRight parent = null) {
                return new AccessRight {
                    Active = false,
                    Name = "BrowseStock",
                    Identifier = new Guid("3FD07422-4838-4F0E-A029-C463A666AAF8"),
                    Parent = parent
                };
            }
        static public AccessRight GetStockEditAccessRight(AccessRight parent = null) {
            return new AccessRight {
                Active = false,
                Name = "EditStock",
                Identifier = new Guid("66C56D92-4F8E-425B-B943-BB053CB90BD6"),
                Parent = parent
            };
            }

        /// <summary>
        /// Creates the group right first so it can be passed as the parent of both children, which
        /// gives a two-level tree whose children point back to it.
        /// </summary>
        public AccessRight GetGroupAccessRight(AccessRight parent = null) {
            var rightToReturn = new AccessRight {
                Active = false,
                Name = "StockAccessRights",
                Identifier = new Guid("3E921AA4-6954-4381-A518-37BDEADA362F"),
                Parent = parent
            };
            rightToReturn.Children = new System.Collections.Generic.List<AccessRight>() {
                GetStockBrowseAccessRight(rightToReturn),
                GetStockEditAccessRight(rightToReturn)
          
            };
            return rightToReturn;
        }
    }
}
