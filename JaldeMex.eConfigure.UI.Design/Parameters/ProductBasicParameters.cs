using JaldeMex.Omega.Common.Toolkit;
using System.Collections.ObjectModel;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.Parameters;
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Design.Parameters
{
    /// <summary>
    /// This class defines the Basic Parameters for a product
    /// </summary>
    public class ProductBasicParameters : NotifyPropertyChangedBase
    {
        /// <summary>
        /// This constructor initializes the list and its parameters
        /// </summary>
        public ProductBasicParameters()
        {
            // The collection is created once here and never replaced, since Parameters has no
            // setter. Bindings keep this instance, so callers add or remove items instead of
            // swapping the list.
            parameters = new ObservableCollection<ProductParameters>();
        }
        /// <summary>
        /// This property sets and gets the preset combo input control values 
        /// </summary>
        private ComboInput preset;
        public ComboInput Preset
        {
            get
            {
                return preset;
            }
            set
            {
                preset = value;
                // This is raised on every assignment, including null or the same instance.
                OnPropertyChanged("Preset");
            }
        }

        /// <summary>
        /// This property initializes the parameters
        /// </summary>
        private ObservableCollection<ProductParameters> parameters;

        public ObservableCollection<ProductParameters> Parameters
        {
            get
            {
                return parameters;
            }
        }
        /// <summary>
        /// This property sets and gets the status of parameters whether it is enabled or not
        /// </summary>
        private bool isParamsEnabled;
        public bool IsParamsEnabled
        {
            get
            {
                return isParamsEnabled;
            }
            set
            {
                // Because of this check, reassigning the current value raises no notification,
                // unlike the other setters in these classes.
                if (isParamsEnabled != value)
                {
                    isParamsEnabled = value;
                    OnPropertyChanged("IsParamsEnabled");
                }
            }
        }
    }
}
