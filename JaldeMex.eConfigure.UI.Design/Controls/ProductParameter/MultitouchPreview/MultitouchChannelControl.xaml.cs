/*
 * WPF user control that holds one channel's MultitouchChannelRender in its Render dependency
 * property so that it can be bound. The property is registered without metadata, so it starts as
 * null and no callback runs when it changes. WPF bindings call SetValue directly, so the CLR
 * wrapper must stay a bare GetValue/SetValue pair.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Design.Controls.ProductParameter.MultitouchPreview
{
    /// <summary>
    /// Interaction logic for MultitouchChannelControl.xaml
    /// </summary>
    public partial class MultitouchChannelControl : UserControl
    {
        public static readonly DependencyProperty RenderProperty = DependencyProperty.Register(
           "Render",
           typeof(MultitouchChannelRender),
           typeof(MultitouchChannelControl)
        );

        public MultitouchChannelRender Render
        {
            get => (MultitouchChannelRender)GetValue(RenderProperty);
            set => SetValue(RenderProperty, value);
        }

        public MultitouchChannelControl()
        {
            this.InitializeComponent();
        }
    }
}
