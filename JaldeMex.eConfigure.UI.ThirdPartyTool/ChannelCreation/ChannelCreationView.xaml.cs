/*
 * Code-behind for a 10 by 10 grid next to a list of channels, where each channel of a third-party
 * device is drawn as a dot at its row and column. The constructor makes sure the device has a
 * general channel at index 0 and hands the device's channel collection to the view model. It then
 * redraws all dots whenever that collection changes or the view model reports a drop. Clicking an
 * empty cell creates a channel through the view model, and clicking an occupied one selects the
 * matching list item. A toggle button switches on a move mode: one click picks a channel, shown as
 * a blue dot, and the next click on an empty cell moves it there; Escape or the button leaves the
 * mode.
 */
using Newtonsoft.Json;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.ThirdPartyTool.Models;
using JaldeMex.Omega.UI.ThirdPartyTool.Resources;
using System;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Windows.Media.Color;
using DataGrid = System.Windows.Controls.DataGrid;
using ListView = System.Windows.Controls.ListView;
using Cursors = System.Windows.Input.Cursors;
using JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyDevices;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ChannelCreation
{
    /// <summary>
    /// Interaction logic for ChannelCreationView.xaml
    /// </summary>
    public partial class ChannelCreationView
    {
        private ChannelCreationViewModel viewModel;

        private readonly ThirdPartyDevice device;
        /// <summary>
        /// Move state: the channel picked by the first click in move mode, whether one is picked,
        /// and the cell it came from so that cell can be emptied when it lands.
        /// </summary>
        private Channel chanSelectedToMove;
        private bool chanSelected;
        private DataGridCell originCellFromWhereChannelWasMoved;

        public ChannelCreationViewModel ViewModel
        {
            get { return viewModel; }
            set { viewModel = value; }
        }

        public ChannelCreationView(ChannelCreationViewModel viewModel, ThirdPartyDevice device)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = ViewModel;
            this.device = device;
            // A general channel with number 0 is inserted first when missing, so it sits at index
            // 0 and the first created channel gets number 1 (maximum 0 plus 1).
            if (device.Channels.FirstOrDefault(c => c.IsGeneralChannel) == null)
            {
                device.Channels.Insert(0, new Channel(0, device.Mounting, true, 0, 5, 5));
            }
            // Assigns the device's own collection to the view model, so channels created, moved or
            // deleted through the view model change the device's collection directly.
            ViewModel.ChannelsAdded = device.Channels;
            InitializeChannelGrid();
            ProductImage.Source = device.DeviceImageLarge;

            // Dots are first drawn on Loaded rather than here; later changes redraw through the
            // two handlers below.
            Loaded += ChannelCreationView_Loaded;
            viewModel.ChannelsAdded.CollectionChanged += ChannelsAdded_CollectionChanged;

            viewModel.OnChannelDropEvent += ChannelDropEvent;
        }

        private void ChannelsAdded_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateDotsOnGrid();
        }

        private void ChannelDropEvent()
        {
            UpdateDotsOnGrid();
        }

        /// <summary>
        /// Clears every cell and then draws one black dot per channel, so a blue selection mark or
        /// an old position disappears after any add, delete or drop.
        /// </summary>
        private void UpdateDotsOnGrid()
        {
            if (ViewModel.ChannelsAdded != null)
            {
                RemoveDotForEachChannel();
                AddDotsForEachChannel();
            }
        }

        void ChannelCreationView_Loaded(object sender, RoutedEventArgs e)
        {

            if (ViewModel.ChannelsAdded != null)
            {
                AddDotsForEachChannel();
            }
        }

        /// <summary>
        /// Builds ten rows whose items are the strings "0" to "9" and ten columns 16 pixels wide;
        /// CellSelection parses the row item back to its index, and the fixed 10 by 10 loop in
        /// RemoveDotForEachChannel matches this size.
        /// </summary>
        private void InitializeChannelGrid()
        {
            GridChannel.RowHeight = 16;
            GridChannel.MaxColumnWidth = 16;
            for (int i = 0; i < 10; i++)
            {
                string channel = i.ToString();
                GridChannel.Items.Add(channel);
                var dataGridTemplate = new DataGridTemplateColumn();
                dataGridTemplate.Width = 16;
                GridChannel.Columns.Add(dataGridTemplate);
            }
        }

        private void AddDotsForEachChannel()
        {
            foreach (Channel item in ViewModel.ChannelsAdded)
            {
                // The general channel is never drawn as a dot.
                if (!item.IsGeneralChannel)
                {
                    DataGridCell cell = DataGridHelper.GetDataGridCell(GridChannel, item.Row, item.Col);
                    cell.Content = GetImg(Resources_images.blackDot);
                    cell.ToolTip = "Channel " + item.ChannelNb;
                }
            }
        }

        private void RemoveDotForEachChannel()
        {
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    DataGridCell cell = DataGridHelper.GetDataGridCell(GridChannel, i, j);
                    cell.Content = null;
                    cell.ToolTip = null;
                }
            }
        }

        /// <summary>
        /// Uses the grid's current cell: the row comes from parsing the row item (item "3" gives
        /// row 3) and the column from the current column's display index.
        /// </summary>
        private void CellSelection()
        {
            if (GridChannel.CurrentItem != null)
            {
                var row = int.Parse(GridChannel.CurrentItem.ToString());
                int column = GridChannel.CurrentColumn.DisplayIndex;
                ChangeCellContent(row, column);
            }
        }

        private bool moveModeSelected;

        /// <summary>
        /// Acts on one click depending on whether the cell is empty and whether move mode is on. An
        /// empty cell in move mode with a picked channel receives that channel, whose Row and Col
        /// are updated, and the pick is cleared. An empty cell outside move mode gets a new channel
        /// if the 30-channel limit allows. An occupied cell becomes the picked channel in move
        /// mode, and in either mode the list selection follows it. An empty cell clicked in move
        /// mode with nothing picked changes nothing.
        /// </summary>
        private void ChangeCellContent(int row, int column)
        {
            DataGridCell cell = DataGridHelper.GetDataGridCell(GridChannel, row, column);

            //No channel defined yet, add a channel to the GridChannel
            if (cell.Content == null)
            {
                if (moveModeSelected && chanSelected)
                {
                    originCellFromWhereChannelWasMoved.Content = null;
                    cell.Content = GetImg(Resources_images.blackDot);
                    cell.ToolTip = "Channel " + chanSelectedToMove.ChannelNb;
                    chanSelectedToMove.Row = row;
                    chanSelectedToMove.Col = column;
                    chanSelected = false;
                    return;
                }
                
                if (!moveModeSelected && viewModel.CreateChannel(row, column))
                {
                    int newchanNb = viewModel.GetLastChannelNb();
                    cell.Content = GetImg(Resources_images.blackDot);
                    cell.ToolTip = "Channel " + newchanNb;
                }
            }
            else
            {
                if (moveModeSelected)
                {
                    chanSelected = true;
                    cell.Content = GetImg(Resources_images.BlueDot);
                    chanSelectedToMove = viewModel.GetChannel(row, column);
                    originCellFromWhereChannelWasMoved = cell;
                }
                SelectListBoxFromChannel(row, column);
            }
        }

        /// <summary>
        /// Uses the channel number as the list index, so channel 4 selects item 4; the count check
        /// keeps the index in range.
        /// </summary>
        private void SelectListBoxFromChannel(int row, int column)
        {
            int channelNb = viewModel.GetChannelNb(row, column);
            if (ChannelListView.Items.Count > channelNb)
            {
                ChannelListView.Focus();
                ChannelListView.SelectedIndex = channelNb;
            }
        }

        /// <summary>
        /// Wraps a resource bitmap in a new WPF Image on each call, since one element can be the
        /// content of only one cell.
        /// </summary>
        private Image GetImg(System.Drawing.Bitmap bmpImg)
        {
            BitmapImage bmp = ProductImageHelper.ToBitmapImage(bmpImg);
            return new Image { Source = bmp };
        }


        private void GridChannel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CellSelection();
        }

        /// <summary>
        /// Reads the channel number from the label named ChannelNbLabel in the selected list item,
        /// asks the view model for that channel's row and column, and returns that grid cell.
        /// </summary>
        private DataGridCell GetSelectedLineCorrespondingDataCell()
        {
            var channelNb = int.Parse(DataGridHelper.GetSelectedItemFromListView(ChannelListView, "ChannelNbLabel").Content.ToString());
            Tuple<int, int> cell = viewModel.GetChannelCellFromNb(channelNb);
            return DataGridHelper.GetDataGridCell(GridChannel, cell.Item1, cell.Item2);
        }

        /// <summary>
        /// Turns every occupied cell back to a black dot; rows whose container hasn't been
        /// generated are skipped.
        /// </summary>
        private void BlackCellForEveryDot()
        {
            for (int colIndex = 0; colIndex < GridChannel.Columns.Count; colIndex++)
            {
                for (int rowIndex = 0; rowIndex < GridChannel.Items.Count; rowIndex++)
                {
                    DataGridRow gridRow = DataGridHelper.GetGridRow(GridChannel, rowIndex);
                    if (gridRow != null)
                    {
                        DataGridCellsPresenter presenter = DataGridHelper.GetVisualChild<DataGridCellsPresenter>(gridRow);
                        DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(colIndex);
                        if (cell != null && cell.Content != null)
                        {
                            cell.Content = GetImg(Resources_images.blackDot);
                        }
                    }
                }
            }
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //Make sure the selected Item in the ListView is displayed properly
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                ((ListView)sender).ScrollIntoView(e.AddedItems[0]);
            }

            // Resets all dots to black before marking the selected channel blue, so only one blue
            // dot shows at a time.
            if (ChannelListView.Items != null && ChannelListView.Items.Count > 0 && ChannelListView.SelectedItem != null)
            {
                BlackCellForEveryDot();
                DataGridCell cell = GetSelectedLineCorrespondingDataCell();
                cell.Content = GetImg(Resources_images.BlueDot);
            }
        }

        /// <summary>
        /// Marks right clicks handled so the grid doesn't act on them.
        /// </summary>
        private void GridChannel_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Toggles move mode; the hand cursor is set through Mouse.OverrideCursor, which applies to
        /// the whole application until AbortMove clears it.
        /// </summary>
        private void HandButton_Click(object sender, RoutedEventArgs e)
        {
            if (!moveModeSelected)
            {
                Mouse.OverrideCursor = Cursors.Hand;
                moveModeSelected = true;
            }
            else
            {
                AbortMove();
            }
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                AbortMove();
            }
        }

        /// <summary>
        /// Leaves move mode by restoring the cursor, clearing the flag and unchecking the toggle
        /// button.
        /// </summary>
        private void AbortMove()
        {
            Mouse.OverrideCursor = null;
            moveModeSelected = false;
            HandButton.IsChecked = false;
        }

        /// <summary>
        /// Scrolls by the wheel delta itself: one notch down (Delta -120) raises the offset by 120.
        /// The event is marked handled so inner controls don't take it.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
