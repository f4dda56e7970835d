/*
 * Code-behind for a control that shows one channel of a device. The host supplies the channel view
 * model and an optional selection command through two dependency properties. The control's own
 * MouseClickCommand runs ChannelSelectedExecute, which hands the channel to that command and then
 * makes it the selected channel of its device.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Controls.ProductParameter
{
    public partial class ProductParameterChannelControl
    {

        #region Properties
        public ChannelViewModel ChannelViewModel
        {
            get => (ChannelViewModel)GetValue(ChannelProperty);
            set => SetValue(ChannelProperty, value);
        }

        public ICommand SelectChannelCommand
        {
            get => (ICommand)GetValue(SelectChannnelProperty);
            set => SetValue(SelectChannnelProperty, value);
        }
        #endregion

        #region Commands
        /// <summary>
        /// Built on first read and cached in mouseClickCommand, so every later read returns the
        /// same command instance.
        /// </summary>
        public ICommand MouseClickCommand => mouseClickCommand ?? (mouseClickCommand = new DelegateCommand(ChannelSelectedExecute));
        #endregion

        #region Dependency properties
        public static readonly DependencyProperty ChannelProperty = DependencyProperty
                .Register("ChannelViewModel", typeof(ChannelViewModel),
                    typeof(ProductParameterChannelControl));

        public static readonly DependencyProperty SelectChannnelProperty = DependencyProperty
            .Register("SelectChannelCommand", typeof(ICommand),
                typeof(ProductParameterChannelControl));
        #endregion

        #region Members
        private ICommand mouseClickCommand;
        #endregion

        #region Class ctor
        public ProductParameterChannelControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns early when there is no view model or when its parent device's Device is null.
        /// The host command runs first, so it still sees the previous IsSelected flags. Every other
        /// channel in the device's list is then cleared before this one is set, so exactly one
        /// channel ends up selected when this channel is in that list.
        /// </summary>
        private void ChannelSelectedExecute()
        {
            if (ChannelViewModel?.ParentDevice.Device == null)
            {
                return;
            }

            if (SelectChannelCommand != null && SelectChannelCommand.CanExecute(ChannelViewModel))
            {
                SelectChannelCommand.Execute(ChannelViewModel);
            }

            foreach (ChannelViewModel channelVm in ChannelViewModel.ParentDevice.Channels)
            {
                if (ChannelViewModel != channelVm)
                {
                    channelVm.IsSelected = false;
                }
            }

            ChannelViewModel.IsSelected = true;
        }
        #endregion
    }
}
