/*
 * Grid whose row and column definitions are rebuilt from two integer dependency properties.
 * Setting NumberOfColumns to 3 clears the columns and adds three Auto-width columns, and changing
 * NumberOfRows clears the rows and adds that many default rows. Both properties default to 0. A
 * value of 0 or below leaves the grid with no definitions of that kind.
 */
using System.Windows;
using System.Windows.Controls;
using Welsaria.Omega.Core.Model;
using System.ComponentModel;

namespace JaldeMex.Omega.UI.Design.OmegaProduct
{
    public class GridChannel : Grid
    {
        /// <summary>
        /// Lignes du graphe
        /// </summary>
        public int NumberOfRows
        {
            get { return (int)GetValue(NumberOfRowsProperty); }
            set { SetValue(NumberOfRowsProperty, value); }
        }

        /// <summary>
        /// Colonnes du graphe
        /// </summary>
        public int NumberOfColumns
        {
            get { return (int)GetValue(NumberOfColumnsProperty); }
            set { SetValue(NumberOfColumnsProperty, value); }
        }

        public static readonly DependencyProperty NumberOfRowsProperty =
            DependencyProperty.Register(
                "NumberOfRows",
                typeof(int),
                typeof(GridChannel),
                new PropertyMetadata(0, NumberOfRowsPropertyChanged));

        public static readonly DependencyProperty NumberOfColumnsProperty =
            DependencyProperty.Register(
                "NumberOfColumns",
                typeof(int),
                typeof(GridChannel),
                new PropertyMetadata(0, NumberOfColumnsPropertyChanged));

        /// <summary>
        /// Parses "Auto" into a GridLength for each new column.
        /// </summary>
        private GridLengthConverter glc = TypeDescriptor.GetConverter(typeof(GridLength)) as GridLengthConverter;

        public GridChannel()
        {

        }

        /// <summary>
        /// Casts to GridChannel because it needs this instance's converter; the rows callback needs
        /// only Grid.
        /// </summary>
        private static void NumberOfColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GridChannel grid = d as GridChannel;
            int columns = (int)e.NewValue;
            grid.ColumnDefinitions.Clear();
            for (int i = 0; i < columns; i++)
            {
                ColumnDefinition col = new ColumnDefinition();
                col.Width = (GridLength)grid.glc.ConvertFromString("Auto");
                grid.ColumnDefinitions.Add(col);
            }
        }

        private static void NumberOfRowsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Grid grid = d as Grid;
            int rows = (int)e.NewValue;
            grid.RowDefinitions.Clear();
            // Rows take the RowDefinition defaults, while columns are sized to their content.
            for (int i = 0; i < rows; i++)
                grid.RowDefinitions.Add(new RowDefinition());
        }
    }
}
