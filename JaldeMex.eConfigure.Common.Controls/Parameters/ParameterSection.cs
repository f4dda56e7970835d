using Welsaria.Omega.Core.Library.Commons;
using JaldeMex.Omega.Common.Toolkit;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace JaldeMex.Omega.Common.Controls.Parameters
{
    /// <summary>
    /// Class that represents a parameters section (like Measures, Component protections, etc.).
    /// It contains its data from the library. It implements IComparable because we need to sort sections before display.
    /// </summary>
    public class ParameterSection : NotifyPropertyChangedBase, IComparable
    {
        /// <summary>
        /// The parameters that are part of this section.
        /// </summary>
        private ObservableCollection<ProductParameters> parameters;
        public string Id { get; set; }
        public string Name { get; set; }
        public Section CoreSection { get; set; }
        public ObservableCollection<ProductParameters> Parameters { get { return this.parameters; } }

        /// <summary>
        /// If true, the section is grey and indented in the UI.
        /// </summary>
        private bool isSubSection;
        public bool IsSubSection
        {
            get { return this.isSubSection; }
            set
            {
                // PropertyChanged is raised only on a real change, so the constructor's default
                // false raises nothing and a true value raises it once.
                if (this.isSubSection != value)
                {
                    this.isSubSection = value;
                    OnPropertyChanged("IsSubSection");
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">Section identifier.</param>
        /// <param name="name">Section name.</param>
        /// <param name="coreSection">Corresponding section in the library.</param>
        /// <param name="isSubSection">True if the section is a sub section.</param>
        public ParameterSection(string id, string name, Section coreSection, bool isSubSection = false)
        {
            this.Id = id;
            this.Name = name;
            this.CoreSection = coreSection;
            // Parameters has no setter, so bindings always keep this one collection instance.
            this.parameters = new ObservableCollection<ProductParameters>();
            this.IsSubSection = isSubSection;
        }

        /// <summary>
        /// Used when sorting sections.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Any section sorts after null, as IComparable expects.
            if (obj == null)
                return 1;

            // obj must be a ParameterSection, or this cast throws. Both sections need a non-null
            // CoreSection.
            ParameterSection otherSection = (ParameterSection)obj;
            // Sections sort by library Order, ascending. Equal Order gives 0, so how ties end up
            // is left to the sort that is used.
            return this.CoreSection.Order.CompareTo(otherSection.CoreSection.Order);
        }
    }
}
