/*
 * Finds elements in a WPF visual tree and gets the generated containers of DataGrid rows and
 * cells. GetDataGridCell takes the row from GetGridRow, finds that row's cells presenter with
 * GetVisualChild, then takes the cell by column index. When a container does not exist yet, both
 * lookups scroll the grid and ask again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Control = System.Windows.Controls.Control;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ChannelCreation
{
    public static class DataGridHelper
    {
        /// <summary>
        /// Searches depth-first, testing each child before its own subtree, so the first match in
        /// that order wins; returns null when no descendant is a T.
        /// </summary>
        public static T GetVisualChild<T>(System.Windows.Media.Visual parent) where T : System.Windows.Media.Visual
        {
            T child = default(T);
            int numVisuals = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)System.Windows.Media.VisualTreeHelper.GetChild(parent, i);

                child = v as T;

                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }

                if (child != null)
                {
                    break;
                }
            }

            return child;
        }

        /// <summary>
        /// Collects Control descendants in pre-order, leaving out the parent itself; it also
        /// searches below every control it finds, so nested controls are included.
        /// </summary>
        public static List<Control> AllChildren(DependencyObject parent)
        {
            var list = new List<Control>();

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child is Control)
                {
                    list.Add(child as Control);
                }

                list.AddRange(AllChildren(child));
            }

            return list;
        }

        public static DataGridCell GetDataGridCell(DataGrid grid, int row, int column)
        {
            DataGridRow gridRow = GetGridRow(grid, row);
            if (gridRow != null)
            {
                DataGridCellsPresenter presenter = DataGridHelper.GetVisualChild<DataGridCellsPresenter>(gridRow);
        
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                // A null cell means no container exists yet for that column; scrolling the row and
                // column into view lets the second lookup find it, though it can still return
                // null.
                if (cell == null)
                {
                    grid.ScrollIntoView(gridRow, grid.Columns[column]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }
                return cell;
            }

            return null;

        }

        public static DataGridRow GetGridRow(DataGrid grid, int index)
        {
            DataGridRow gridRow = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            // A null row means no container exists yet for that index; updating the layout and
            // scrolling create it before the retry.
            if (gridRow == null)
            {
                grid.UpdateLayout();
                grid.ScrollIntoView(grid.Items[index]);
                gridRow = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return gridRow;
        }

        public static Label GetSelectedItemFromListView(ListBox list, string controlName)
        {
            ListView listView = list as ListView;
            // First throws if no descendant has that name; a match that is not a Label gives null.
            return AllChildren(listView.ItemContainerGenerator.ContainerFromItem(listView.SelectedItem)).First(c => c.Name == controlName) as Label;
        }
    }
}
