/*
  In case you are wondering - the class below pertains to WPF controls
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;


namespace CalteNix.Addax.Helpers
{
    /// <summary>
    /// Provides control helper methods.
    /// </summary>
    public class ControlHelper
    {
        #region Public Methods

        /// <summary>
        /// Returns the closest parent of the specified type, in the visual tree, from the specified parent element.
        /// </summary>
        /// <typeparam name="T">Type of control parent.</typeparam>
        /// <param name="control">The control for which to find the parent.</param>
        /// <param name="predicate">Search predicate.</param>
        /// <returns></returns>
        public static T GetParent<T>(DependencyObject control, Func<T, bool> predicate = null) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(control);

            // If the nearest parent is not a T, the search keeps climbing, so this returns the
            // closest T ancestor, or null once the root is passed.
            var finalParent = parent is T || parent == null ? parent as T : GetParent<T>(parent, predicate);

            if (predicate == null) return finalParent;

            // When the nearest T fails the predicate, the search restarts above it, so the result
            // is the closest T ancestor that satisfies the predicate.
            return finalParent == null
                       ? default(T)
                       : predicate(finalParent) ? finalParent : GetParent<T>(finalParent, predicate);
        }

        public static FrameworkElement GetParent(FrameworkElement control, Func<FrameworkElement, bool> predicate = null)
        {
            var parent = VisualTreeHelper.GetParent(control) as FrameworkElement;

            // With no predicate this returns only the immediate visual parent. A parent that is
            // not a FrameworkElement also comes back as null.
            if (predicate == null) return parent;

            // The climb stops at the first parent that is not a FrameworkElement, even if a
            // matching FrameworkElement sits higher up.
            return parent == null ? null : predicate(parent) ? parent : GetParent(parent, predicate);
        }

        /// <summary>
        /// Find the child with the specified <paramref name="name"/>, in the visual tree, from the specified parent.
        /// </summary>
        /// <typeparam name="T">Type of control child.</typeparam>
        /// <param name="control">Control to get child.</param>
        /// <param name="name">Child's name.</param>
        /// <returns></returns>
        public static T GetChild<T>(DependencyObject control, string name)
            where T : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(control); i++)
            {
                var child = VisualTreeHelper.GetChild(control, i);

                T result = child as T;
                if (result != null && result.Name == name) return result;

                // The search is depth-first, so a match deep in an earlier child wins over a
                // same-named element in a later sibling.
                result = GetChild<T>(child, name);
                if (result != null) return result;
            }

            // Returns null when nothing matches or the control has no visual children.
            return default(T);
        }

        /// <summary>
        /// Finds and returns a list of child controls of the specified type.
        /// </summary>
        /// <typeparam name="T">The type of child control to find.</typeparam>
        /// <param name="control">The control in which to search for its children.</param>
        /// <returns>The list of children.</returns>
        public static List<T> GetChildren<T>(DependencyObject control)
                where T : FrameworkElement
        {
            var children = new List<T>();

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(control); i++)
            {
                var dependencyObject = VisualTreeHelper.GetChild(control, i);
                var child = dependencyObject as T;

                if (child != null)
                {
                    children.Add(child);
                }

                // Recursion also runs into matched children, so nested T elements are all
                // returned, each parent before its own descendants.
                children.AddRange(GetChildren<T>(dependencyObject));
            }

            return children;
        }

        /// <summary>
        ///     Finds all descendants of a given item in the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of the queried items.</typeparam>
        /// <param name="parentElement">The parent of the queried items.</param>
        /// <returns>
        ///     All descendant items that match the submitted type parameter.
        ///     If no matching item can be found, null is returned.
        /// </returns>
        public static IList<T> FindDescendantsInVisualTree<T>(DependencyObject parentElement)
          where T : DependencyObject
        {
            // Returns null rather than an empty list when nothing matches, so callers must check
            // for null before using the result.
            return FindChildrenInVisualTree<T>(parentElement);
        }

        /// <summary>
        /// Tries to find the first child element in the visual tree, of the parent <paramref name="parentElement"/>.
        /// </summary>
        /// <typeparam name="T">The type of the child.</typeparam>
        /// <param name="parentElement">The parent element.</param>
        /// <returns></returns>
        public static T FindFirstDescendantElementInVisualTree<T>(DependencyObject parentElement)
          where T : DependencyObject
        {
            return FindFirstChildElementInVisualTree<T>(parentElement);
        }

        /// <summary>
        ///     Determines the path of an element in the VisualTree from the root to that element.
        ///     Writes the current path in the VisualTree to the debug console with the help of the
        ///     Debugger class.
        /// </summary>
        /// <param name="childElement">Any child element within the VisualTree of the application.</param>
        public static void WriteRootToElementPathToDebugConsole(
          DependencyObject childElement)
        {
            WriteRootToElementPathToDebugConsole(childElement, false);
        }

        /// <summary>
        ///     Determines the path of an element in the VisualTree from the root to that element.
        ///     Outputs the visual tree branches which are going up the root of the tree and the
        ///     given child element.
        ///     Writes the current path in the VisualTree to the debug console with the help of the
        ///     Debugger class.
        /// </summary>
        /// <param name="childElement">Any child element within the VisualTree of the application.</param>
        /// <param name="outputChildrenOnEachLevel">
        ///     True if the children on each level should be submitted too to the debug console.
        ///     False if the children of the childElement should be omitted.
        /// </param>
        public static void WriteRootToElementPathToDebugConsole(
          DependencyObject childElement, bool outputChildrenOnEachLevel)
        {
            var objectPredecessors =
              GetObjectsPredecessorList(childElement, outputChildrenOnEachLevel);
            WriteTreePathToDebugConsole(objectPredecessors);
        }

        /// <summary>
        /// Gets the <see cref="DataTemplate"/> for the specified URI.
        /// </summary>
        /// <param name="uri">The URI of the template to get.</param>
        /// <param name="processTemplate">The function used for processing template.</param>
        public static DataTemplate GetDataTemplate(Uri uri, Func<Stream, Stream> processTemplate = null)
        {
            return GetResource<DataTemplate>(uri, processTemplate);
        }

        /// <summary>
        /// Gets the resource for the specified URI.
        /// </summary>
        /// <typeparam name="T">The type of resource to return.</typeparam>
        /// <param name="relativeUri">The relative URI of the resource to get.</param>
        /// <param name="processTemplate">The function used for processing template.</param>
        public static T GetResource<T>(string relativeUri, Func<Stream, Stream> processTemplate = null) where T : class
        {
            return GetResource<T>(new Uri(relativeUri, UriKind.Relative), processTemplate);
        }

        /// <summary>
        /// Gets the resource for the specified URI.
        /// </summary>
        /// <typeparam name="T">The type of resource to return.</typeparam>
        /// <param name="uri">The URI of the resource to get.</param>
        /// <param name="processTemplate">The function used for processing template.</param>
        public static T GetResource<T>(Uri uri, Func<Stream, Stream> processTemplate = null) where T : class
        {
            // Application.GetResourceStream needs a resource that is part of the application
            // package. A relative URI resolves against the application.
            using (var resourceStream = Application.GetResourceStream(uri).Stream)
            {
                // The processed stream is the one passed to XamlReader, but only resourceStream is
                // disposed here. Any stream that processTemplate returns belongs to the caller.
                var streamToProcess = processTemplate != null ? processTemplate(resourceStream) : resourceStream;

                // Loaded markup of another type gives null instead of an exception.
                var result = XamlReader.Load(streamToProcess) as T;

                return result;
            }
        }

        /// <summary>
        /// Gets the <see cref="DataTemplate"/> for the specified URI.
        /// </summary>
        /// <param name="relativeUri">The relative URI of the template to get.</param>
        /// <param name="processTemplate">The function used for processing template.</param>
        public static DataTemplate GetDataTemplate(string relativeUri, Func<Stream, Stream> processTemplate = null)
        {
            return GetDataTemplate(new Uri(relativeUri, UriKind.Relative), processTemplate);
        }

        #endregion Public Methods

        #region Private Methods

        private static Dictionary<int, List<DependencyObject>>
          GetObjectsPredecessorList(DependencyObject childElement,
            bool outputChildrenOnEachLevel, int level = 0)
        {
            var dict = new Dictionary<int, List<DependencyObject>>();
            var listDependencyObjects = new List<DependencyObject> { childElement };

            // Recursion climbs to the root first, so the root ends up at the highest level number
            // and childElement at level 0.
            if (VisualTreeHelper.GetParent(childElement) != null)
            {
                var dictLowerLevels =
                  GetObjectsPredecessorList(VisualTreeHelper.GetParent(childElement),
                    outputChildrenOnEachLevel, level + 1);
                // Keys never collide, because each call adds only its own level and the parent
                // calls add higher levels.
                if (dictLowerLevels.Count > 0)
                {
                    foreach (var entry in dictLowerLevels)
                        dict.Add(entry.Key, entry.Value);
                }
            }
            // Children are added after the element itself, so each level lists its element first
            // and then its direct visual children.
            if (outputChildrenOnEachLevel)
            {
                int childrenCount = VisualTreeHelper.GetChildrenCount(childElement);
                if (childrenCount > 0)
                {
                    for (int i = 0; i < childrenCount; i++)
                        listDependencyObjects.Add(VisualTreeHelper.GetChild(childElement, i));
                }
            }
            dict.Add(level, listDependencyObjects);

            return dict;
        }

        private static IList<T> FindChildrenInVisualTree<T>(DependencyObject parentElement)
          where T : DependencyObject
        {
            var returnValue = new List<T>();
            int childrenCount = VisualTreeHelper.GetChildrenCount(parentElement);

            // A leaf returns null instead of an empty list, and the loop below has to allow for
            // that.
            if (childrenCount == 0)
                return null;

            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parentElement, i);
                if (child is T)
                    returnValue.Add((T)child);
                var children = FindChildrenInVisualTree<T>(child);
                if (children != null)
                    if (children.Count > 0)
                        returnValue.AddRange(children);
            }

            // This keeps the null-for-no-match rule consistent at every depth of the recursion.
            if (returnValue.Count > 0)
                return returnValue;
            return null;
        }

        private static T FindFirstChildElementInVisualTree<T>(DependencyObject parentElement)
          where T : DependencyObject
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parentElement);

            if (childrenCount == 0)
                return null;

            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parentElement, i);
                // This is a depth-first, pre-order search. A matching child is returned before its
                // siblings or its own descendants are searched.
                if (child != null && child is T)
                    return (T)child;
                var result = FindFirstChildElementInVisualTree<T>(child);
                if (result != null)
                    return result;
            }

            return null;
        }

        private static void WriteTreePathToDebugConsole(
          Dictionary<int, List<DependencyObject>> dictionary)
        {
            int count = dictionary.Count;
            // The loop walks from the highest key (the root) down to 0 (the starting element), so
            // output reads top to bottom. Keys are assumed to run 0..count-1 without gaps, as
            // GetObjectsPredecessorList builds them.
            for (int i = count - 1; i >= 0; i--)
            {
                // Indentation grows with depth. With 3 levels, the root (i=2) gets " *", and the
                // element (i=0) gets " * * *".
                int actualLevel = count - i;
                string spaces = "";
                for (int j = 0; j < actualLevel; j++)
                    spaces += " *";
                var dependencyObjects = dictionary[i];
                foreach (var dependencyObject in dependencyObjects)
                    Debugger.Log(0, "Debug", spaces + " " + dependencyObject.GetType().Name + "\r\n");
            }
        }

        #endregion Private Methods
    }
}
