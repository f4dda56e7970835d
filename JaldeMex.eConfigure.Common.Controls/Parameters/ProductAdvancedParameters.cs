using JaldeMex.Omega.Common.Toolkit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JaldeMex.Omega.Common.Controls.Parameters
{
    /// <summary>
    /// Class that contains basic and additional parameters. It implements IComparable to sorting when displaying.
    /// </summary>
    public class ProductAdvancedParameters : NotifyPropertyChangedBase, IComparable
    {
        /// <summary>
        /// List of sections (like Measures, Component protections, etc.) to display.
        /// </summary>
        private ObservableCollection<ParameterSection> sections;
        public ObservableCollection<ParameterSection> Sections { get { return this.sections; } }

        /// <summary>
        /// The selected section in the combo box.
        /// </summary>
        private ParameterSection selectedSection;
        public ParameterSection SelectedSection
        {
            get { return this.selectedSection; }
            set
            {
                this.selectedSection = value;
                OnPropertyChanged("SelectedSection");    
            }
        }

        /// <summary>
        /// Parameter preset combo.
        /// </summary>
        private ComboInput preset;

        /// <summary>
        /// Parameter preset combo.
        /// </summary>
        public ComboInput Preset
        {
            get { return this.preset; }
            set
            {
                preset = value;
                OnPropertyChanged("Preset");
            }
        }

        private bool isParamsEnabled;

        /// <summary>
        /// True when preset is "no preset" to enable control on parameters.
        /// </summary>
        public bool IsParamsEnabled
        {
            get { return this.isParamsEnabled; }
            set
            {
                if (this.isParamsEnabled != value)
                {
                    this.isParamsEnabled = value;
                    OnPropertyChanged("IsParamsEnabled");
                }
            }
        }

        public int Order { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ProductAdvancedParameters()
        {
            this.sections = new ObservableCollection<ParameterSection>();
        }
        
        /// <summary>
        /// Compares with a ProductAdvancedParameters instance (containing preset order). Used to sort showing.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            ProductAdvancedParameters otherParameters = (ProductAdvancedParameters)obj;
            return this.Order.CompareTo(otherParameters.Order);
        }
    }
}
