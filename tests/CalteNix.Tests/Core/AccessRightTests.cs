using System.Collections.Generic;
using CalteNix.Addax.AccessRights;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// The role editor's tree of rights: a branch is on only while all of its rights are on.
    /// </summary>
    [TestFixture]
    public class AccessRightTests
    {
        private static AccessRight Node(AccessRight parent, params AccessRight[] children)
        {
            var node = new AccessRight { Parent = parent, Children = new List<AccessRight>(children) };
            foreach (var child in children)
                child.Parent = node;
            return node;
        }

        [Test]
        public void SwitchingOffOneRightSwitchesOffEveryAncestor()
        {
            var leaf = Node(null);
            var group = Node(null, leaf, Node(null));
            var root = Node(null, group);
            root.Active = true;

            leaf.Active = false;

            Assert.That(group.Active, Is.False);
            Assert.That(root.Active, Is.False);
        }
    }
}
