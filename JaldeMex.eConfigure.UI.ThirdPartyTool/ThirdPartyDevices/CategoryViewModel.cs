/*
 * Holds one selectable category: a fixed id and display name, plus an IsChecked flag whose changes
 * are announced for binding.
 */
namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyDevices
{
    public class CategoryViewModel : Common.Toolkit.NotifyPropertyChangedBase
    {
        #region Public Properties
        public string CategoryId { get; }
        public string Category { get; }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // Only a real change raises PropertyChanged, so assigning the same value again
                // notifies nobody.
                if (value != isChecked)
                {
                    isChecked = value;
                    OnPropertyChanged(nameof(IsChecked));
                }
            }
        }
        #endregion

        public CategoryViewModel(string category, string categoryId)
        {
            Category = category;
            CategoryId = categoryId;
        }
    }
}
