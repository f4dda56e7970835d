/*
 * Shows an actuator catalog in a modal WPF window and hands back the product chosen in it. The
 * constructor sizes the catalog control to fit below the header, clears the view model's search
 * text and makes the view model the DataContext. ShowModalDialog then shows the window, covering
 * the owner's content with a DialogAdorner while it is open. The AddActuator command stores
 * SelectedActuator and closes the window, so callers read SelectedActuator after ShowModalDialog
 * returns; closing through CloseButton leaves it unset.
 */
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Panels.ActuatorCatalog;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.Panels.ActuatorModal
{
    public partial class ModalDialogWindowActuator : Window
    {
        private ICommand addActuator;
        public ICommand AddActuator
        {
            get
            {
                // Created on first access and cached, so every read returns the same command
                // instance.
                return addActuator ?? (addActuator = new DelegateCommand<Common.Controls.Catalog.CatalogProductViewModel>(AddActuatorExecute));
            }
        }

        private void AddActuatorExecute(Common.Controls.Catalog.CatalogProductViewModel addedActuator)
        {
            SelectedActuator = addedActuator;
            close();
        }

        public Common.Controls.Catalog.CatalogProductViewModel SelectedActuator { get; private set; }

        public ModalDialogWindowActuator(Window owner, ActuatorCatalogViewModel actuatorCatalogViewModel, double width, double height)
        {
            InitializeComponent();

            this.MaxHeight = height;
            this.MaxWidth = width;

            ActuatorCatalogControl.Width = width;
            // The catalog gets the space left under the header, e.g. a height of 600 with a
            // 50-high header gives 550.
            ActuatorCatalogControl.Height = height - DialogHeader.Height;


            if (owner != null)
            {
                this.Owner = owner;
            }
            // Cleared so the catalog does not open filtered by a search left on this view model.
            actuatorCatalogViewModel.SearchString = string.Empty;

            this.DataContext = actuatorCatalogViewModel;


            CloseButton.Click += new RoutedEventHandler(OnRequestClose);

        }

        public bool ShowModalDialog()
        {
            if (this.Owner == null)
            {
                // Without an owner there is no content to cover, so the dialog is shown plainly.
                return ShowDialog().Value;
            }
            // The cast requires the owner's Content to be a FrameworkElement, which the adorner
            // layer lookup needs.
            FrameworkElement ownerFrameworkElement = (FrameworkElement)this.Owner.Content;

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(ownerFrameworkElement);

            DialogAdorner dialogAdorner = new DialogAdorner(ownerFrameworkElement);

            layer.Add(dialogAdorner); 

            // Blocks until the window closes; only then is the adorner removed from the owner.
            bool result = ShowDialog().Value;

            if (dialogAdorner != null) { layer.Remove(dialogAdorner); }
                
            return result;

        }

        public void close()
        {
          
            
            // OnRequestClose ignores both arguments, so nulls are passed.
            this.OnRequestClose(null, null);
        }
        
        public void OnRequestClose(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Border_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Changes the cursor for the whole window; Border_MouseLeave sets it back to the
            // arrow.
            this.Cursor = System.Windows.Input.Cursors.Hand;
        }

        private void Border_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Arrow;

        }

    }


}
