/*
 * Builds a tree view whose rows are laid out in shared grid columns. The TreeListView template
 * puts a header row presenter bound to Columns above the items. Each TreeListViewItem template
 * puts a row presenter above its own children. Both classes create TreeListViewItem containers, so
 * every nesting level uses the same row template, and each item finds the columns through a
 * TreeListView ancestor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AdminConsolCS.Common
{
    /// <summary>
    /// Дерево, строки которого показаны колонками Columns (как у GridView); узлы раскрыты
    /// </summary>
    public class TreeListView : TreeView
    {
        public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();

        public TreeListView()
        {
            var header = new FrameworkElementFactory(typeof(GridViewHeaderRowPresenter));
            header.SetValue(GridViewHeaderRowPresenter.ColumnsProperty, Columns);
            // Docking the header at the top lets the ItemsPresenter, added last, fill the rest of
            // the DockPanel.
            header.SetValue(DockPanel.DockProperty, Dock.Top);
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(header);
            panel.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            Template = new ControlTemplate(typeof(TreeListView)) { VisualTree = panel };
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }
    }

    public class TreeListViewItem : TreeViewItem
    {
        public TreeListViewItem()
        {
            IsExpanded = true;
            var row = new FrameworkElementFactory(typeof(GridViewRowPresenter));
            // AncestorLevel 1 takes the nearest TreeListView, so nested items share the top
            // control's column collection.
            row.SetBinding(GridViewRowPresenter.ColumnsProperty, new Binding("Columns") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(TreeListView), 1) });
            // Header is the item's data object, which the row presenter lays out across the
            // columns by their cell bindings or templates.
            row.SetBinding(GridViewRowPresenter.ContentProperty, new Binding("Header") { RelativeSource = RelativeSource.TemplatedParent });
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.AppendChild(row);
            panel.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            Template = new ControlTemplate(typeof(TreeListViewItem)) { VisualTree = panel };
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }
    }
}
