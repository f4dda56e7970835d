/*
 * Selects the channel's DataTemplate: GeneralParameterTemplate for the general channel and
 * GenericParameterTemplate for any other ChannelViewModel, both assigned from XAML. Any other item
 * gets null, so no template is chosen here.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters.Controls
{
    public class ChannelTemplateSelector : DataTemplateSelector
    {
        public DataTemplate GeneralParameterTemplate { get; set; }

        public DataTemplate GenericParameterTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ChannelViewModel)
            {
                var itemViewModel = (item as ChannelViewModel);
                return itemViewModel.IsGeneral ? GeneralParameterTemplate : GenericParameterTemplate;
            }
            else
            {
                return null;
            }
        }
    }
}
