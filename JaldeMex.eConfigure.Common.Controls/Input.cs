/*
 * Base for the input view models: holds a label, a description and a read-only flag, each raising
 * a change notification with its property name when set.
 */
using JaldeMex.Omega.Common.Toolkit;
using System.ComponentModel;

namespace JaldeMex.Omega.Common.Controls
{
    public class Input : NotifyPropertyChangedBase
    {
        protected string label;
        public string Label
        {
            get { return label; }
            set { label = value; OnPropertyChanged("Label"); }
        }
        protected string description;
        public string Description
        {
            get { return description; }
            set { description = value; OnPropertyChanged("Description"); }
        }
        protected bool isReadOnly;
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; OnPropertyChanged("IsReadOnly"); }
        }
        /// <summary>
        /// Assigns through the property setters, so notifications fire during construction, before
        /// any listener can be attached.
        /// </summary>
        public Input(string labelValue, string description, bool isReadOnly)
        {
            Label = labelValue;
            Description = description;
            IsReadOnly = isReadOnly;
        }        
    }
}
