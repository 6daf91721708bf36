/*
 * Checks the current user's combined access rights against a list of rights by identifier.
 * VerifyAll needs every right present, VerifyNone needs none present, and both return false when
 * no user is logged in.
 */
using System;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.AccessRights
{
    public static class AccessRightManager
    {
        public static bool VerifyAll(params AccessRight[] requiredAccessRight)
        {
            if (ApplicationContext.CurrentUser == null)
                return false;

            // An empty array passes, since All over no items is true.
            return requiredAccessRight.All(acc => ApplicationContext.CurrentUser.CombinedAccessRights.Contains(acc.Identifier));
        }

        public static bool VerifyNone(AccessRight[] requiredAccessRigt)
        {
            if (ApplicationContext.CurrentUser == null)
                return false;

            return !requiredAccessRigt.Any(acc => ApplicationContext.CurrentUser.CombinedAccessRights.Contains(acc.Identifier));
        }
    }
}
