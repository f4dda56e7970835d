/*
 * Provides a list of ItemViewModel entries that can be reordered by drag and drop, and the view
 * model each entry uses. Through GongSolutions IDropTarget, a drag is accepted only when the
 * item's ItemType matches the target list's. The default handler then moves the item, and Order is
 * renumbered from 1. Each ItemViewModel wraps either a Models.Parameter or a Models.DataPoint,
 * copies its fields into notifying properties and builds a display FullLabel. It validates through
 * IDataErrorInfo and keeps the current errors in Messages, which IsValid checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters.Controls
{
    /// <summary>
    /// Interaction logic for ParametersListViewControl.xaml
    /// </summary>
    public partial class ParametersListViewControl : UserControl, IDropTarget
    {
        /// <summary>
        /// Does the actual insert or move once a drag has passed the item-type check.
        /// </summary>
        private readonly DefaultDropHandler defaultDropHandler;

        public static readonly DependencyProperty ChannelViewModelProperty = DependencyProperty.Register(
            "ChannelViewModel", typeof(ChannelViewModel), typeof(ParametersListViewControl));

        public ChannelViewModel ChannelViewModel
        {
            get { return (ChannelViewModel)GetValue(ChannelViewModelProperty); }
            set { SetValue(ChannelViewModelProperty, value); }
        }

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            "Items", typeof(ObservableCollection<ItemViewModel>), typeof(ParametersListViewControl));

        public ObservableCollection<ItemViewModel> Items
        {
            get { return (ObservableCollection<ItemViewModel>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public static readonly DependencyProperty ItemTypeProperty = DependencyProperty.Register(
            "ItemType", typeof(ItemType), typeof(ParametersListViewControl));

        public ItemType ItemType
        {
            get { return (ItemType)GetValue(ItemTypeProperty); }
            set { SetValue(ItemTypeProperty, value); }
        }

        public ParametersListViewControl()
        {
            InitializeComponent();
            defaultDropHandler = new DefaultDropHandler();
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer)sender;
            // This handler does not mark the event handled, so it keeps routing after the scroll.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
        }

        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
            // Expects the drop target to be a ListView whose DataContext is a
            // ParametersListViewControl, and the dragged data to be one ItemViewModel.
            var sourceListView = (ListView)dropInfo.VisualTarget;
            var item = (ItemViewModel)dropInfo.Data;

            var context = (ParametersListViewControl)sourceListView.DataContext;
            // Stops a parameter from going into a datapoint list and the reverse: returning early
            // skips the default handler, so no drop position or effect is set.
            if (context.ItemType != item.ItemType)
            {
                return;
            }

            defaultDropHandler.DragOver(dropInfo);
        }

        void IDropTarget.Drop(IDropInfo dropInfo)
        {
            var sourceListView = (ListView)dropInfo.VisualTarget;
            var item = (ItemViewModel)dropInfo.Data;

            var context = (ParametersListViewControl)sourceListView.DataContext;
            if (context.ItemType != item.ItemType)
            {
                return;
            }

            defaultDropHandler.Drop(dropInfo);
            // The dropped item becomes the list's selection.
            sourceListView.SelectedItem = item;

            // Order is rewritten from the new sequence of this control's Items: with A, B, C and C
            // dropped first, C, A, B get Order 1, 2, 3.
            var count = 1;
            foreach (var itemViewModel in Items)
            {
                itemViewModel.Order = count++;
            }
        }
    }

    public class ItemViewModel : Common.Toolkit.NotifyPropertyChangedBase, IDataErrorInfo
    {
        #region Private Fields
        /// <summary>
        /// Current validation errors keyed by "Label", "BasicLabel", "ConnectionCode" or
        /// "DoubleDatapoint"; the indexer adds and removes entries, and IsValid is true only when
        /// none remain.
        /// </summary>
        private readonly Dictionary<string, string> messages;
        private ParametersViewModel parametersViewModel;
        private Models.Parameter parameter;
        private Models.DataPoint dataPoint;
        private string label;
        private string fullLabel;
        private int order;
        private bool isConfigurable;
        private IEnumerable<Welsaria.Omega.Core.Library.ConnectionCodes.ConnectionCode> connectionCodes;
        private Welsaria.Omega.Core.Library.ConnectionCodes.ConnectionCode connectionCode;
        private List<Models.CCode> cCodes;
        private Models.CCode selectedCCode;
        private Models.Flags type;
        private string basicLabel;
        private bool isBasic;
        private int etsOrder;
        private ChannelViewModel parentChannel;
        #endregion

        #region Public Properties

        public ChannelViewModel ParentChannel
        {
            get { return parentChannel; }
            set
            {
                parentChannel = value;
                OnPropertyChanged(nameof(ParentChannel));
            }
        }

        public ParametersViewModel ParametersViewModel
        {
            get { return parametersViewModel; }
            set
            {
                parametersViewModel = value;
                OnPropertyChanged(nameof(ParametersViewModel));
            }
        }

        public string FullLabel
        {
            get { return fullLabel; }
            set
            {
                fullLabel = value;
                OnPropertyChanged(nameof(FullLabel));
            }
        }

        public string Label
        {
            get { return label; }
            set
            {
                label = value;
                OnPropertyChanged(nameof(Label));
                // Keeps FullLabel in step with Label; the Type setter does the same.
                FormatFullLabel();
            }
        }

        public int Order
        {
            get { return order; }
            set
            {
                order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        public bool IsConfigurable
        {
            get { return isConfigurable; }
            set
            {
                isConfigurable = value;
                OnPropertyChanged(nameof(IsConfigurable));
            }
        }

        public IEnumerable<Welsaria.Omega.Core.Library.ConnectionCodes.ConnectionCode> ConnectionCodes
        {
            get { return connectionCodes; }
            set
            {
                connectionCodes = value;
                OnPropertyChanged(nameof(ConnectionCodes));
            }
        }

        public List<Models.CCode> CCodes
        {
            get { return cCodes; }
            set
            {
                cCodes = value;
                OnPropertyChanged(nameof(CCodes));
            }
        }

        public Models.CCode SelectedCCode
        {
            get { return selectedCCode; }
            set
            {
                selectedCCode = value;
                OnPropertyChanged(nameof(SelectedCCode));
                // The selection's ConnectionCode is copied into ConnectionCode, which validation
                // reads, and clearing the selection clears it too. ForceValidation then lets the
                // parent view model revalidate.
                ConnectionCode = SelectedCCode?.ConnectionCode;
                ParametersViewModel?.ForceValidation();
            }
        }

        public Welsaria.Omega.Core.Library.ConnectionCodes.ConnectionCode ConnectionCode
        {
            get { return connectionCode; }
            set
            {
                connectionCode = value;
                OnPropertyChanged(nameof(ConnectionCode));
            }
        }

        public Models.Flags Type
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged(nameof(Type));
                FormatFullLabel();
            }
        }

        public string BasicLabel
        {
            get { return basicLabel; }
            set
            {
                basicLabel = value;
                OnPropertyChanged(nameof(BasicLabel));
            }
        }

        public bool IsBasic
        {
            get { return isBasic; }
            set
            {
                isBasic = value;
                OnPropertyChanged(nameof(IsBasic));
            }
        }

        public int EtsOrder
        {
            get { return etsOrder; }
            set
            {
                etsOrder = value;
                OnPropertyChanged(nameof(EtsOrder));
            }
        }

        public Models.Parameter Parameter
        {
            get { return parameter; }
            set
            {
                parameter = value;
                OnPropertyChanged(nameof(Parameter));
            }
        }

        public Models.DataPoint DataPoint
        {
            get { return dataPoint; }
            set
            {
                dataPoint = value;
                OnPropertyChanged(nameof(DataPoint));
            }
        }

        /// <summary>
        /// Depends on which model is set: any item without a Parameter, including one with neither,
        /// counts as a datapoint.
        /// </summary>
        public ItemType ItemType
        {
            get
            {
                if (Parameter != null)
                {
                    return ItemType.Parameter;
                }

                return ItemType.Datapoint;
            }
        }

        /// <summary>
        /// Set only for datapoint items, to a new GUID string per constructed item; parameter items
        /// leave it null.
        /// </summary>
        public string Guid { get; set; }
        #endregion

        #region Constructor

        public ItemViewModel(object item, ParametersViewModel viewModel, ChannelViewModel parentChannel = null)
        {
            messages = new Dictionary<string, string>();
            ParametersViewModel = viewModel;
            ParentChannel = parentChannel;

            // Only Parameter and DataPoint inputs are handled; any other object leaves just the
            // view model, the channel and empty messages.
            switch (item)
            {
                case Models.Parameter parameterItem:
                    // Parameter is set before Label so that the FormatFullLabel call in the Label
                    // setter takes the parameter branch.
                    Parameter = parameterItem;
                    Label = parameter.Label;
                    // A blank BasicLabel falls back to Label: BasicLabel " " with Label "Speed"
                    // gives "Speed".
                    BasicLabel = string.IsNullOrWhiteSpace(Parameter.BasicLabel) ? Parameter.Label : Parameter.BasicLabel;
                    IsBasic = parameter.IsBasic;
                    IsConfigurable = Parameter.EtsParameter.IsConfigurable;
                    EtsOrder = parameter.EtsParameter.Order;
                    break;
                case Models.DataPoint dataPointItem:
                    Guid = System.Guid.NewGuid().ToString();
                    DataPoint = dataPointItem;
                    // Type is set before Label, so the first FormatFullLabel call sees a null
                    // label; the Label assignment right after it rebuilds FullLabel with the real
                    // text.
                    Type = dataPoint.Type;
                    Label = dataPoint.Label;
                    // Only library connection codes whose Size equals the datapoint's size are
                    // offered; this Where query stays lazy, while CCodes copies its results into a
                    // list once.
                    ConnectionCodes = Welsaria.Omega.Core.Library.Catalog.LibraryManager.ConnectionCodes.Where(
                        cc => cc.Size == dataPoint.EtsDatapoint.Size);

                    CCodes = ConnectionCodes.Select(cc => new Models.CCode(cc)).ToList();

                    // The existing code is matched by Id among the offered codes; no match or no
                    // code leaves SelectedCCode null, which also sets ConnectionCode to null.
                    SelectedCCode = dataPoint.ConnectionCode != null
                        ? CCodes.FirstOrDefault(cc => cc.ConnectionCode.Id == dataPoint.ConnectionCode.Id)
                        : null;

                    IsConfigurable = true;

                    // Datapoints sort by Number and parameters by EtsParameter.Order, both through
                    // EtsOrder.
                    EtsOrder = DataPoint.Number;
                    break;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Rebuilds the wrapped model from its Ets definition, which drops edits, and refreshes the
        /// properties that depend on it; BasicLabel is reset to the new Parameter.Label.
        /// </summary>
        public void Reset()
        {
            if (Parameter != null)
            {
                Parameter = new Models.Parameter(Parameter.EtsParameter);
                Label = Parameter.Label;
                BasicLabel = Parameter.Label;
                IsBasic = Parameter.IsBasic;
            }

            if (DataPoint != null)
            {
                DataPoint = new Models.DataPoint(DataPoint.EtsDatapoint);
                Type = DataPoint.Type;
                Label = DataPoint.Label;
                // Going through the SelectedCCode setter also clears ConnectionCode and calls
                // ForceValidation.
                SelectedCCode = null;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// A parameter's FullLabel is its Label. A datapoint's is a type prefix, the label and the
        /// Ets function in parentheses. With neither model, FullLabel is left as it is.
        /// </summary>
        private void FormatFullLabel()
        {
            if (Parameter != null)
            {
                FullLabel = Label;
                return;
            }

            if (DataPoint == null)
            {
                return;
            }

            string typePrefix;

            switch (Type)
            {
                case Models.Flags.Input:
                    typePrefix = "[I]  ";
                    break;
                case Models.Flags.Output:
                    typePrefix = "[O]";
                    break;
                default:
                    typePrefix = string.Empty;
                    break;
            }

            // Input, label "Temp" and function F give "[I]   Temp (F)", the prefix's two trailing
            // spaces plus one; Output gives "[O] Temp (F)"; any other Type gives " Temp (F)".
            FullLabel = $"{typePrefix} {label} ({DataPoint.EtsDatapoint.Function})";
        }
        #endregion

        #region IDataErrorInfo members

        /// <summary>
        /// Called with a property name; it returns that property's message or an empty string, and
        /// adds or removes the matching Messages entry. Any name other than Label, BasicLabel or
        /// SelectedCCode returns empty and leaves Messages alone.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var result = string.Empty;

                switch (columnName)
                {
                    case nameof(Label):
                        if (string.IsNullOrWhiteSpace(Label))
                        {
                            result = Resources.Resources_ThirdPartyTool.txtValidationMessageLabel;

                            // The key is checked first because Dictionary.Add throws on a key
                            // already present; Remove on a missing key just returns false.
                            if (!Messages.ContainsKey(nameof(Label)))
                            {
                                messages.Add(nameof(Label), result);
                            }
                        }
                        else
                        {
                            messages.Remove(nameof(Label));
                        }

                        // Raised after each check so anything bound to Messages is told it may
                        // have changed.
                        OnPropertyChanged(nameof(Messages));
                        break;
                    case nameof(BasicLabel):
                        if (string.IsNullOrWhiteSpace(BasicLabel))
                        {
                            result = Resources.Resources_ThirdPartyTool.txtValidationMessageBasicLabel;

                            if (!Messages.ContainsKey(nameof(BasicLabel)))
                            {
                                messages.Add(nameof(BasicLabel), result);
                            }
                        }
                        else
                        {
                            messages.Remove(nameof(BasicLabel));
                        }

                        OnPropertyChanged(nameof(Messages));
                        break;
                    case nameof(SelectedCCode):
                        // Only datapoint items need a connection code; parameter items always pass
                        // here.
                        if (DataPoint != null && ConnectionCode == null)
                        {
                            result = Resources.Resources_ThirdPartyTool.txtvalidationConnectionCode;

                            if (!Messages.ContainsKey("ConnectionCode"))
                            {
                                messages.Add("ConnectionCode", result);
                            }
                        }
                        else
                        {
                            messages.Remove("ConnectionCode");
                        }

                        // Counts channel datapoints with the same selected-code label and the same
                        // Type, so a count above 1 means at least two share both. Two items with
                        // no code and the same Type also match, since both labels are null. When
                        // both checks fail, this message replaces the connection-code one as the
                        // return value, but both keys are stored.
                        if (ParentChannel?.ChannelDataPoints?.Where(dtp => dtp.SelectedCCode?.Label == SelectedCCode?.Label && dtp.Type == Type)
                                .Count() > 1)
                        {
                            result = Resources.Resources_ThirdPartyTool.txtDoubleDatapoint;

                            if (!Messages.ContainsKey($"DoubleDatapoint"))
                            {
                                messages.Add($"DoubleDatapoint", result);
                            }
                        }
                        else
                        {
                            messages.Remove($"DoubleDatapoint");
                        }

                        OnPropertyChanged(nameof(Messages));
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// Never assigned, so it is always null; errors come only from the indexer.
        /// </summary>
        public string Error { get; }

        public Dictionary<string, string> Messages => messages;

        /// <summary>
        /// Covers only the properties validated so far, since only the indexer fills Messages.
        /// </summary>
        public bool IsValid()
        {
            return Messages.Count == 0;
        }
        #endregion
    }
}
