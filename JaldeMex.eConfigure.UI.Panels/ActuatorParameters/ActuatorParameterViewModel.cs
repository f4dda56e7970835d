/*
 * Builds and maintains the editable parameter list of one bus device. The constructor creates an
 * ActivationProcessor for the device, fills ProductParams through ProductParameterHelper and sets
 * up the preset combo, with admin rights taken from KonamiCode. Each parameter or preset change
 * goes through the helper with that same processor. The list is then cleared and refilled from the
 * device, so it matches the device's new state.
 */
using Konami;
using NLog;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.Common.Toolkit;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using Welsaria.Omega.Core.Model.Contracts;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.Panels.ActuatorParameters
{
    public class ActuatorParameterViewModel : NotifyPropertyChangedBase
    {
        #region Private Fields

        BusDevice actuatorDevice;
        ActivationProcessor proc;
        /// <summary>
        /// Readonly and assigned only in the constructor; it is cleared and refilled in place, so
        /// bindings keep the same collection.
        /// </summary>
        private readonly ObservableCollection<ProductParameters> productParams;
        private ComboInput preset;

        #endregion

        #region Public Properties

        public BusDevice ActuatorDevice
        {
            get { return actuatorDevice; }
            set
            {
                actuatorDevice = value;
                OnPropertyChanged("ActuatorDevice");
            }
        }
        public ActivationProcessor Proc
        {
            get { return proc; }
            set { proc = value; OnPropertyChanged("proc"); }
        }
        public ObservableCollection<ProductParameters> ProductParams
        {
            get { return productParams; }
        }
        public ComboInput Preset
        {
            get { return preset; }
            set { preset = value; OnPropertyChanged("Preset"); }
        }

        #endregion

        #region Constructor

        static readonly Logger logger = LogManager.GetCurrentClassLogger();

        public ActuatorParameterViewModel(BusDevice actuatorDevice)
        {
            // A null device leaves every field unset, so ProductParams and Preset stay null and
            // both commands report that they cannot execute.
            if (actuatorDevice != null)
            {
                try
                {
                    this.ActuatorDevice = actuatorDevice;

                    // The processor must exist before FillProductParams runs, because that method
                    // passes it to the helper.
                    proc = new ActivationProcessor(actuatorDevice);


                    productParams = new ObservableCollection<ProductParameters>();

                    FillProductParams();

                    Preset = ProductParameterHelper.InitPreset(null, ActuatorDevice, false, KonamiCode.Instance.IsAdmin);
                }

                catch (Exception ex)
                {
                    // Logs the failure and then rethrows with throw;, so the caller still receives
                    // the original exception and stack trace.
                    logger.Error(ex, "error loading an actuator: {0}", ex);
                    throw;
                }
            }
        }

        #endregion


        #region Behaviour

        /// <summary>
        /// Appends to productParams, so callers clear it first when they refresh.
        /// </summary>
        private void FillProductParams()
        {
            if (ActuatorDevice != null)
            {
                ProductParameterHelper.FillParams(ActuatorDevice.GetParameters(true),
                            productParams, Proc, false, false, false);
            }
        }

        #endregion

        #region Commands

        ICommand paramSelectionChanged;
        public ICommand ParamSelectionChanged
        {
            get
            {
                return paramSelectionChanged ?? (paramSelectionChanged = new DelegateCommand<ProductParameters>(
                    ParamSelectionChangedExecute,
                    ParamSelectionChangedCanExecute));
            }
        }

        #region Presets

        ICommand presetSelectionChanged;
        public ICommand PresetSelectionChanged
        {
            get
            {
                return presetSelectionChanged ?? (presetSelectionChanged = new DelegateCommand(
                    PresetSelectionChangedExecute,
                    PresetSelectionChangedCanExecute));
            }
        }

        private bool PresetSelectionChangedCanExecute()
        {
            // Requires a preset combo that has a selection and at least one possible item.
            return preset != null && preset.SelectedItem != null && preset.PossibleItems.Count > 0;
        }

        private void PresetSelectionChangedExecute()
        {
            // Applies the chosen preset value to the device through the processor, then rebuilds
            // the list to show the resulting values.
            ProductParameterHelper.UpdateProductPreset(preset.SelectedItem.Value, null, ActuatorDevice, proc, false, null);
            productParams.Clear();
            FillProductParams();
        }
        #endregion

        private void SelectedParamUpdated(ProductParameters obj)
        {
            ProductParameterHelper.SelectedParamUpdated(obj, false, proc, null, null);
        }

        /// <summary>
        /// Allows the command only when the list is non-null and non-empty; the argument itself is
        /// not examined.
        /// </summary>
        private bool ParamSelectionChangedCanExecute(ProductParameters obj)
        {
            return ProductParams != null && ProductParams.Count > 0;
        }

        /// <summary>
        /// Applies the edited parameter first, then rebuilds the list from the device so every
        /// entry shows the device's current values.
        /// </summary>
        private void ParamSelectionChangedExecute(ProductParameters obj)
        {
            SelectedParamUpdated(obj);
            productParams.Clear();
            FillProductParams();
        }

        #endregion
    }
}
