/*
 * An Input carrying a checked flag that raises a change notification on every set; new instances
 * start unchecked, whatever read-only state is passed.
 */
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.Common.Controls
{
    public class CheckInput : Input
    {
        protected bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; OnPropertyChanged("IsChecked"); }
        }

        public CheckInput(string labelValue, string description, bool isReadOnly) : base(labelValue, description, isReadOnly)
        {
            IsChecked = false;
        }
    }
}
