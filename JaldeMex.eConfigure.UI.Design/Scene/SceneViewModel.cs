/*
 * Wraps a scene model as a catalog product that can be sorted. It carries its name, description,
 * categories and its member channels. The constructor copies the name and description into the
 * base catalog fields that are used for display. It also sets the scene icon. Members starts empty
 * and is shared with SceneParametersViewModel, which listens to its changes.
 */
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using Welsaria.Omega.Core.Library;
using Welsaria.Omega.Core.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace JaldeMex.Omega.UI.Design.Scene
{
    public class SceneViewModel : CatalogProductViewModel, IComparable
    {
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                // Notifying only on an actual change avoids redundant PropertyChanged events for
                // bindings.
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private string sceneDescription;
        public string SceneDescription
        {
            get { return sceneDescription; }
            set
            {
                if (sceneDescription != value)
                {
                    sceneDescription = value;
                    OnPropertyChanged("SceneDescription");
                }
            }
        }


        private List<string> categories;
        /// <summary>
        /// List of Scene categories.
        /// </summary>        
        public List<string> Categories
        {
            get { return categories; }
            set { categories = value; }
        }

        private readonly ObservableCollection<ChannelViewModel> members;
        public ObservableCollection<ChannelViewModel> Members
        {
            get { return members; }
        }

        private Welsaria.Omega.Core.Model.Scene scene;
        public Welsaria.Omega.Core.Model.Scene Scene
        {
            get { return scene; }
            set { scene = value; }
        }

        public SceneViewModel(string name, string description, IReadOnlyCollection<string> categories)
        {
            this.IsScene = true;

            this.Name = name;
            this.SceneDescription = description;
            // A copy is taken, so later changes to the caller's collection do not affect the
            // scene; null becomes an empty list.
            this.Categories = categories == null ? new List<string>() : new List<string>(categories);

            // Model, Label, Description and SmallLabel are base catalog fields that take their
            // values from the scene's name and description.
            this.Model = name;
            this.Label = name;
            this.Description = description;
            this.SmallLabel = description;

            this.IconMediumSource = (BitmapSource)ProductImageHelper.GetSceneImage();
            this.IconDisplaySize = ProductImageHelper.CatalogImageDisplaySize;

            this.members = new ObservableCollection<ChannelViewModel>();
        }

        /// <summary>
        /// Scenes are ordered by Name through ComparerHelper.CompareStringsWithDigit. The argument
        /// must be a SceneViewModel, or the cast throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            SceneViewModel item = (SceneViewModel)obj;
            return ComparerHelper.CompareStringsWithDigit(Name, item.Name);
        }
    }
}
