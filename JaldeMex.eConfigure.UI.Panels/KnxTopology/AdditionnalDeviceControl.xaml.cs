/*
 * A WPF user control that shows one KNX device and lets the user choose the domain panel it
 * belongs to. It sets its DataContext to itself, so its XAML binds straight to the Product,
 * IsArea, PanelsList and SelectedPanel dependency properties. Each change of Product picks a
 * default panel from PanelsList. A combo selection that differs from the device's current domain
 * moves the bus device through DomainDesigner. A button opens AdditionnalDeviceParameters for the
 * same device in a modal dialog.
 */
using Welsaria.Omega.Core.Design;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Services.KnxTopology.Models;
using JaldeMex.Omega.UI.Panels.Domains;
using JaldeMex.Omega.UI.Panels.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Panel = JaldeMex.Omega.UI.Panels.Domains.Panel;

namespace JaldeMex.Omega.UI.Panels.KnxTopology
{
    /// <summary>
    /// Logique d'interaction pour AdditionnalDeviceControl.xaml
    /// </summary>
    public partial class AdditionnalDeviceControl : UserControl
    {
        /// <summary>
        /// The change callback means each new Product value runs SelectPanel; the default value is
        /// null.
        /// </summary>
        public static readonly DependencyProperty ProductProperty =
            DependencyProperty.Register("Product", typeof(KnxDevice), typeof(AdditionnalDeviceControl), new PropertyMetadata(null, OnProductPropertyChanged));

        public KnxDevice Product
        {
            get
            {
                return (KnxDevice)GetValue(ProductProperty);
            }
            set
            {
                SetValue(ProductProperty, value);
            }
        }

        /// <summary>
        /// Plain flag with default false and no change callback.
        /// </summary>
        public static readonly DependencyProperty IsAreaProperty =
            DependencyProperty.Register("IsArea", typeof(bool), typeof(AdditionnalDeviceControl), new PropertyMetadata(false));

        public bool IsArea
        {
            get
            {
                return (bool)GetValue(IsAreaProperty);
            }
            set
            {
                SetValue(IsAreaProperty, value);
            }
        }

        /// <summary>
        /// There is no change callback, so replacing the list does not reselect a panel; set
        /// PanelsList before Product for a default to be chosen.
        /// </summary>
        public static readonly DependencyProperty PanelsListProperty =
            DependencyProperty.Register("PanelsList", typeof(IList<Panel>), typeof(AdditionnalDeviceControl), new PropertyMetadata(null));

        public IList<Panel> PanelsList
        {
            get
            {
                return (IList<Panel>)GetValue(PanelsListProperty);
            }
            set
            {
                SetValue(PanelsListProperty, value);
            }
        }

        /// <summary>
        /// SelectPanel writes this value and ComboBox_SelectionChanged reads it to decide whether
        /// to move the device.
        /// </summary>
        public static readonly DependencyProperty SelectedPanelProperty =
            DependencyProperty.Register("SelectedPanel", typeof(Panel), typeof(AdditionnalDeviceControl), new PropertyMetadata(null));

        public Panel SelectedPanel
        {
            get
            {
                return (Panel)GetValue(SelectedPanelProperty);
            }
            set
            {
                SetValue(SelectedPanelProperty, value);
            }
        }

        public AdditionnalDeviceControl()
        {
            
                this.InitializeComponent();
                // Binding to itself lets the XAML reach these dependency properties without a
                // separate view model.
                this.DataContext = this;
        }

        /// <summary>
        /// PropertyMetadata needs a static callback, so this one forwards to the instance that
        /// changed.
        /// </summary>
        private static void OnProductPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as AdditionnalDeviceControl).SelectPanel();
        }

        /// <summary>
        /// Select default Panel
        /// </summary>
        private void SelectPanel()
        {
            // With no list, SelectedPanel keeps whatever value it already had.
            if (this.PanelsList == null)
            {
                return;
            }
            // An empty list or a null Product also leaves SelectedPanel unchanged.
            if (this.PanelsList.Count > 0 && this.Product != null)
            {
                // The panel whose domain id matches the device's DomainId wins, otherwise the
                // first panel is used: with panels A and B and domain B this gives B, and with
                // domain C it gives A.
                this.SelectedPanel = this.PanelsList.Where(p => p.DomainPanel.Id == this.Product.BusDevice.DomainId).FirstOrDefault() ?? this.PanelsList.Where(p => p.DomainPanel.Id == this.Product.BusDevice.DomainId).FirstOrDefault() ?? this.PanelsList.First();
            }
        }

        /// <summary>
        /// Show advanced parameters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowParam_Click(object sender, RoutedEventArgs e)
        {
            // Advanced Parameters
            AdditionnalDeviceParameters advDeviceParamsCtrl = new AdditionnalDeviceParameters(this.Product);

            // Show Parameters
            ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, advDeviceParamsCtrl, true, Resources_Panel.btnShowAdvParams, DialogButtons.OK, DialogIcon.NONE, String.Empty, String.Empty);
        }
        

        /// <summary>
        /// Comparing ids means that reselecting the device's current panel issues no move.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Move to panel
            if (this.SelectedPanel.DomainPanel.Id != this.Product.BusDevice.DomainId)
            {
                // Reassigns the bus device to the domain of the chosen panel.
                DomainDesigner.MoveDevice(this.SelectedPanel.DomainPanel, this.Product.BusDevice);
            }
        }
    }
}
