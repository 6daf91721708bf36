/*
 * Models a tree of named access rights whose active flags stay consistent with each other.
 * Switching a node's flag pushes the value down to every descendant and reports it to the parent.
 * A parent switches off as soon as a child does, and switches on only once all its children are
 * on. The same object also answers the child queries of a tree view. TrySetActive searches the
 * tree for a matching identifier and switches that node on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Aga.Controls.Tree;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.AccessRights
{


    public class AccessRight : Entity, ITreeModel
    {

        #region Identifier

        /// <summary>
        /// Identifier Property
        /// </summary>
        public const string IdentifierProperty = "Identifier";
        Guid identifier;

        public Guid Identifier
        {
            get { return identifier; }
            set
            {
                identifier = value;
                RaisePropertyChanged(IdentifierProperty);
            }
        }

        #endregion //Identifier

        #region Active

        /// <summary>
        /// Active Property
        /// </summary>
        public const string ActiveProperty = "Active";
        bool active;

        /// <summary>
        /// Children are updated before the parent is told. When a child's Parent is this node, the
        /// child's call back into ChildValue returns at once, because active already holds the new
        /// value.
        /// </summary>
        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
                foreach (AccessRight ch in Children)
                {
                    ch.Active = active;
                }
                if (this.parent != null)
                    this.parent.ChildValue(active);
                RaisePropertyChanged(ActiveProperty);
            }
        }

        #endregion //Active

        #region Children

        /// <summary>
        /// Children Property
        /// </summary>
        public const string ChildrenProperty = "Children";
        IList<AccessRight> children;

        public IList<AccessRight> Children
        {
            get { return children; }
            set
            {
                children = value;
                RaisePropertyChanged(ChildrenProperty);
            }
        }

        #endregion //Children

        #region Name

        /// <summary>
        /// Name Property
        /// </summary>
        public const string NameProperty = "Name";
        string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged(NameProperty);
            }
        }

        #endregion //Name

        public string VisibleName
        {
            // Name is used as a resource key in the current culture, so an unknown key yields
            // null.
            get { return AccessRightsStrings.ResourceManager.GetString(Name, System.Globalization.CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// A null parent stands for the root, so this node's own children form the top level.
        /// </summary>
        public IEnumerable GetChildren(object parent)
        {
            if (parent == null)
                return Children;
            else
                return (parent as AccessRight).Children;
        }

        public bool HasChildren(object parent)
        {
            if (parent == null)
                return (Children.Count > 0);
            else
                return (parent as AccessRight).Children.Count > 0;
        }

        /// <summary>
        /// The early return when nothing changes ends the upward chain of calls. Switching off
        /// writes the field directly instead of using Active, so siblings keep their state. For
        /// example, if children A and B are on and B goes off, this node goes off while A stays on.
        /// </summary>
        public void ChildValue(bool newActive)
        {
            if (newActive == this.Active)
                return;

            if (newActive)
            {
                // All returns true for an empty Children list, so a leaf receiving true switches
                // on.
                if (Children.All(ch => ch.Active))
                    Active = newActive;
            }
            else
            {
                active = newActive;
                if (this.parent != null)
                    this.parent.ChildValue(newActive);
                RaisePropertyChanged(ActiveProperty);
            }
        }

        #region Parent

        /// <summary>
        /// Parent Property
        /// </summary>
        public const string ParentProperty = "Parent";
        AccessRight parent;

        public AccessRight Parent
        {
            get { return parent; }
            set
            {
                parent = value;
                RaisePropertyChanged(ParentProperty);
            }
        }

        #endregion //Parent

        public AccessRight()
        {
            // Children starts as an empty list, so Active, HasChildren and ChildValue can
            // enumerate it without checking for null.
            this.Children = new List<AccessRight>();
        }

        /// <summary>
        /// The search is depth first. A matching node's subtree is not searched further, but its
        /// siblings still are.
        /// </summary>
        public void TrySetActive(Guid guid)
        {
            if (guid == this.Identifier)
                this.Active = true;
            else
            {
                if (this.Children.Count > 0)
                {
                    foreach (AccessRight ar in this.Children)
                    {
                        ar.TrySetActive(guid);
                    }
                }
            }
        }
    }
}
