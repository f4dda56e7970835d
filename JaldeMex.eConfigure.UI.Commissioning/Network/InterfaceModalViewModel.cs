using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.Standalone.NetworkInterfaces;

namespace JaldeMex.Omega.UI.Commissioning.Network
{
    /// <summary>
    /// Selection of the bus interface among those found: Yes with the selected one, No when cancelled.
    /// </summary>
    public class InterfaceModalViewModel : NotifyPropertyChangedBase
    {
        public event EventHandler OnButtonClicked;

        public ObservableCollection<DisplayConnectionInterface> Interfaces { get; } = new ObservableCollection<DisplayConnectionInterface>();

        DisplayConnectionInterface selectedInterface;
        public DisplayConnectionInterface SelectedInterface
        {
            get => selectedInterface;
            set
            {
                selectedInterface = value;
                OnPropertyChanged("SelectedInterface");
            }
        }

        public DialogButtonResult DialogResult { get; private set; } = DialogButtonResult.No;

        public ICommand SearchCommand { get; }
        public ICommand SelectCommand { get; }
        public ICommand CancelCommand { get; }

        public InterfaceModalViewModel()
        {
            SearchCommand = new DelegateCommand(Search);
            SelectCommand = new DelegateCommand(() => Close(DialogButtonResult.Yes), () => SelectedInterface != null);
            CancelCommand = new DelegateCommand(() => Close(DialogButtonResult.No));
            Search();
        }

        private void Search()
        {
            Interfaces.Clear();
            foreach (var found in InterfaceHelper.GetInterfaces())
            {
                Interfaces.Add(found);
            }
            SelectedInterface = InterfaceHelper.SelectedInterface ?? (Interfaces.Count > 0 ? Interfaces[0] : null);
        }

        private void Close(DialogButtonResult result)
        {
            DialogResult = result;
            OnButtonClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
