/*
 * View model for one link category in a filter list. It is created checked and raises
 * PropertyChanged for IsChecked only when the value actually changes.
 */
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.UI.Design.LinkFilters
{
    /// <summary>
    /// Describes a category of links used for 
    /// filtering the display of links by category
    /// </summary>
    public class LinkCategoryViewModel : NotifyPropertyChangedBase
    {
        private bool isChecked;

        public string CategoryId { get; }
        public string Category { get; }

        public bool IsChecked
        {
            get { return isChecked; }
            set {
                // Setting the same value again raises no notification.
                if (value != isChecked)
                {
                    isChecked = value;
                    OnPropertyChanged(nameof(IsChecked));
                }
            }
        }

        public LinkCategoryViewModel(string category, string categoryId)
        {
            // The field starts false, so this assignment raises PropertyChanged before Category
            // and CategoryId are set.
            IsChecked = true;
            Category = category;
            CategoryId = categoryId;
        }
    }
}
