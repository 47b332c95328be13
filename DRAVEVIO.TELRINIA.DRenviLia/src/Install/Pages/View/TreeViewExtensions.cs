/*
 * Maps between the data items of a WPF TreeView and their TreeViewItem containers at any depth.
 * Each public extension method first asks the tree's own ItemContainerGenerator, then falls back
 * to a private recursive walk. The walk asks the generator of each generated child container and
 * then descends into that child's items. Both walks return the first match found, or null. No
 * state is kept, so results depend on which containers WPF has generated when the call is made.
 */
using System;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    public static class TreeViewExtensions
    {
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "item", Justification = "In WPF this is common name for treeview's content")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "It is an extention method")]
        public static TreeViewItem ContainerFromItem(this TreeView treeView, Object item)
        {
            // The root generator only knows top-level items, so deeper items need the recursive
            // search through each level below.
            TreeViewItem container = (TreeViewItem)treeView.ItemContainerGenerator.ContainerFromItem(item);
            // A null container means the item is not a top-level item with a generated container.
            if (container != null)
                return container;
            else
                return ContainerFromItem(treeView.ItemContainerGenerator, treeView.Items, item);
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "Search for the adequate situation")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "item", Justification = "In WPF this is common name for treeview's content")]
        private static TreeViewItem ContainerFromItem(ItemContainerGenerator parentItemContainerGenerator, ItemCollection itemCollection, Object item)
        {
            foreach (Object curItem in itemCollection)
            {
                TreeViewItem parentContainer = (TreeViewItem)parentItemContainerGenerator.ContainerFromItem(curItem);

                // The whole search ends at the first item whose container has not been generated,
                // for example in a virtualized level; its later siblings are not visited.
                if (parentContainer == null)
                    return null;

                // Each container's generator only knows its direct children. For a tree A > B > C,
                // searching for C misses at the root and at A's generator, then succeeds at B's
                // generator one recursion deeper.
                TreeViewItem container = (TreeViewItem)parentContainer.ItemContainerGenerator.ContainerFromItem(item);

                if (container != null)
                    return container;

                // Depth-first: the whole subtree of one item is searched before its next sibling.
                container = ContainerFromItem(parentContainer.ItemContainerGenerator, parentContainer.Items, item);

                if (container != null)
                    return container;
            }

            // Reached for an empty collection or when no subtree holds the item.
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "It is an extention method")]
        public static Object ItemFromContainer(this TreeView treeView, TreeViewItem container)
        {
            // A container this generator does not own yields DependencyProperty.UnsetValue, and
            // the search then goes on through the nested generators.
            Object item = treeView.ItemContainerGenerator.ItemFromContainer(container);
            // Either null or UnsetValue means the container was not found among the top-level
            // containers.
            if (item != null && item != System.Windows.DependencyProperty.UnsetValue)
                return item;
            else
                return ItemFromContainer(treeView.ItemContainerGenerator, treeView.Items, container);
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "Search for the adequate situation")]
        private static Object ItemFromContainer(ItemContainerGenerator parentItemContainerGenerator, ItemCollection itemCollection, TreeViewItem container)
        {
            foreach (Object curItem in itemCollection)
            {
                TreeViewItem parentContainer = (TreeViewItem)parentItemContainerGenerator.ContainerFromItem(curItem);

                // Like the container search, the walk stops here entirely instead of skipping to
                // the next sibling.
                if (parentContainer == null)
                    return null;

                Object item = parentContainer.ItemContainerGenerator.ItemFromContainer(container);

                if (item != null && item != System.Windows.DependencyProperty.UnsetValue)
                    return item;

                Object subItem = ItemFromContainer(parentContainer.ItemContainerGenerator, parentContainer.Items, container);

                // The recursive call only ever returns null or a real item, never UnsetValue, so a
                // null check is enough.
                if (subItem != null)
                    return subItem;
            }

            // Null here covers an empty level as well as a container found in no subtree.
            return null;
        }
    }
}
