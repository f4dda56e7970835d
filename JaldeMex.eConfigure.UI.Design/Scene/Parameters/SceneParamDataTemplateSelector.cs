/*
 * Chooses which of two templates displays a scene parameter. The selection depends only on the
 * item's scene value type. Both templates are assigned from outside through the two properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Design.Scene.Parameters
{
    public class SceneParamDataTemplateSelector : DataTemplateSelector
    {
        private DataTemplate sceneSingleParamTemplate;

        public DataTemplate SceneSingleParamTemplate
        {
            get { return sceneSingleParamTemplate; }
            set { this.sceneSingleParamTemplate = value; }
        }

        private DataTemplate sceneMultiParamTemplate;

        public DataTemplate SceneMultiParamTemplate
        {
            get { return sceneMultiParamTemplate; }
            set { this.sceneMultiParamTemplate = value; }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            SceneParameters sceneParam = item as SceneParameters;
            // A BlindIndex1Shutter value has two settings, so it gets the multi-parameter
            // template. Every other value type falls through to the single-parameter template.
            if (sceneParam.Type == Welsaria.Omega.Core.Library.ChannelTypes.SceneValueType.BlindIndex1Shutter)
            {
                return SceneMultiParamTemplate;
            }
            else
            {
                return SceneSingleParamTemplate;
            }
        }
    }
}
