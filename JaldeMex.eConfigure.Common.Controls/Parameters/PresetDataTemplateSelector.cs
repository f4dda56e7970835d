/*
 * Chooses the WPF template for each combo box item: an item whose Value is "NoPreset" gets
 * NoPresetComboBoxItem, and every other item gets PresetComboBoxItem. Both templates must be set
 * before WPF calls SelectTemplate, or it returns null.
 */
using System.Windows;
using System.Windows.Controls;

//Needed to select the template (dataTemplate)
namespace JaldeMex.Omega.Common.Controls.Parameters
{
    public class PresetDataTemplateSelector : DataTemplateSelector
    {
        private DataTemplate presetComboBoxItem;

        public DataTemplate PresetComboBoxItem
        {
            get { return presetComboBoxItem; }
            set { presetComboBoxItem = value; }
        }

        private DataTemplate noPresetComboBoxItem;

        public DataTemplate NoPresetComboBoxItem
        {
            get { return noPresetComboBoxItem; }
            set { noPresetComboBoxItem = value; }
        }

        //Method to choose the combo item template.
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Each item must be a non-null ComboItem, because the result of the as-cast is used
            // directly.
            if ((item as ComboItem).Value == "NoPreset")
                return NoPresetComboBoxItem;
            else
                return PresetComboBoxItem;
        }
    }     
}
