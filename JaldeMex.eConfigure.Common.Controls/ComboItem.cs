/*
 * An option for ComboInput pairing the stored value with the text shown to the user; both raise
 * change notifications when set.
 */
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.Common.Controls
{
    public class ComboItem : NotifyPropertyChangedBase
    {
        protected string displayValue;
        protected string value;

        public string DisplayValue
        {
            get { return displayValue; }
            set { displayValue = value; OnPropertyChanged("DisplayValue"); }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; OnPropertyChanged("Value"); }
        }

        /// <summary>
        /// Note the argument order: stored value first, display text second.
        /// </summary>
        public ComboItem(string value, string displayValue)
        {
            Value = value;
            DisplayValue = displayValue;
        }
    }
}
