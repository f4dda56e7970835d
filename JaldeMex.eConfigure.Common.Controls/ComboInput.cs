/*
 * A selection input: a list of ComboItem entries plus the currently selected one, both bindable
 * through change notifications. The list instance cannot be replaced, only its contents changed.
 */
using JaldeMex.Omega.Common.Toolkit;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JaldeMex.Omega.Common.Controls
{
    public class ComboInput : Input
    {
        protected ComboItem selectedItem;
        protected ObservableCollection<ComboItem> possibleItems;

        public ComboItem SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; OnPropertyChanged("SelectedItem"); }
        }

        public ObservableCollection<ComboItem> PossibleItems
        {
            get { return possibleItems; }
        }

        /// <summary>
        /// Starts with an empty list and no selection; isReadOnly defaults to true here, while
        /// CheckInput and TextInput require it to be passed.
        /// </summary>
        public ComboInput(string labelValue, string description, bool isReadOnly = true) : base(labelValue, description, isReadOnly)
        {
            possibleItems = new ObservableCollection<ComboItem>();
            selectedItem = null;
        }

        /// <summary>
        /// Copies items into a new collection and preselects the first entry, so a list of "A" and
        /// "B" starts on "A"; an empty sequence leaves no selection.
        /// </summary>
        public ComboInput(string labelValue, IEnumerable<ComboItem> items,  string description, bool isReadOnly = true) : base(labelValue, description, isReadOnly)
        {
            possibleItems = new ObservableCollection<ComboItem>(items);
            if ( possibleItems.Count > 0 )
                SelectedItem = possibleItems[ 0 ];
            else SelectedItem = null;
        }
    }
}
