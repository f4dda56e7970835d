/*
 * Selects an item's DataTemplate by which model the ItemViewModel wraps. Parameter is checked
 * first, so an item holding both a parameter and a data point gets ParameterItemTemplate. Items
 * holding neither, and objects that are not ItemViewModels, get null.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters.Controls
{
    public class ListViewItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ParameterItemTemplate { get; set; }

        public DataTemplate DataPointItemTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ItemViewModel)
            {
                var itemViewModel = (item as ItemViewModel);
                if (itemViewModel.Parameter != null)
                {
                    return ParameterItemTemplate;
                }
                else if (itemViewModel.DataPoint != null)
                {
                    return DataPointItemTemplate;
                }
            }

            return null;
        }
    }
}
