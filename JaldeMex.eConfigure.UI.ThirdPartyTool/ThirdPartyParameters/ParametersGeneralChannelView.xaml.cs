using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters
{
    /// <summary>
    /// Interaction logic for ParametersGeneralChannelView.xaml
    /// </summary>
    public partial class ParametersGeneralChannelView
    {
        /// <summary>
        /// Registered as a dependency property so the parent's ChannelViewModel can be bound onto
        /// this view. The name string must stay "ChannelViewModel" to match the wrapper below.
        /// </summary>
        public static readonly DependencyProperty ChannelViewModelProperty = DependencyProperty.Register("ChannelViewModel", typeof(ChannelViewModel), typeof(ParametersGeneralChannelView));

        /// <summary>
        /// We need this property to do a magical binding of the parent object to the child object
        /// This way, we can have acess to the parameter viewModel.
        /// </summary>
        public ChannelViewModel ChannelViewModel
        {
            // WPF bindings go through GetValue and SetValue directly, so logic added to this
            // wrapper would not run on binding updates.
            get => (ChannelViewModel)GetValue(ChannelViewModelProperty);
            set => SetValue(ChannelViewModelProperty, value);
        }

        public ParametersGeneralChannelView()
        {
            InitializeComponent();
        }
    }
}
