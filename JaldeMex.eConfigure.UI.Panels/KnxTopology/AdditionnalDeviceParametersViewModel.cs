/*
 * Builds the advanced parameter view of one KNX device and applies preset choices and
 * single-parameter edits. The constructor creates an ActivationProcessor on the bus device.
 * FillDeviceParams then builds one ProductAdvancedParameters holding a ParameterSection for each
 * product section and sub-section that yields parameters, plus a preset choice. The preset command
 * applies the chosen preset and rebuilds. The parameter command validates an edit, marks the
 * device custom by setting PresetId to "None", saves it and rebuilds while keeping the selected
 * section. Each rebuild clears AllProductParams and refills it, so bound items are replaced rather
 * than updated.
 */
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.Extension;
using JaldeMex.Omega.Services.KnxTopology.Models;
using Konami;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using NLog;
using JaldeMex.Omega.UI.Panels.Resources;

namespace JaldeMex.Omega.UI.Panels.KnxTopology
{
    public class AdditionnalDeviceParametersViewModel : NotifyPropertyChangedBase
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private KnxDevice selectedDevice;

        /// <summary>
        /// After each fill it holds the single ProductAdvancedParameters built by FillDeviceParams.
        /// </summary>
        private ObservableCollection<ProductAdvancedParameters> allProductParams;

        private ProductAdvancedParameters selectedAdvancedParameter;

        /// <summary>
        /// The same processor is passed to every FillParams, UpdateProductPreset and
        /// SelectedParamUpdated call.
        /// </summary>
        private ActivationProcessor proc;

        private ICommand presetSelectionChanged;

        private ICommand paramSelectionChanged;

        public KnxDevice SelectedDevice
        {
            get
            {
                return this.selectedDevice;
            }

            set
            {
                this.selectedDevice = value;
                this.OnPropertyChanged("SelectedDevice");
            }
        }

        public ObservableCollection<ProductAdvancedParameters> AllProductParams
        {
            get
            {
                return this.allProductParams;
            }
        }

        public ProductAdvancedParameters SelectedAdvancedParameter
        {
            get
            {
                return selectedAdvancedParameter;
            }
            set
            {
                selectedAdvancedParameter = value;

                OnPropertyChanged("SelectedAdvancedParameter");
            }
        }

        public ActivationProcessor Proc
        {
            get
            {
                return this.proc;
            }

            set
            {
                this.proc = value;
                this.OnPropertyChanged("proc");
            }
        }

        public ICommand PresetSelectionChanged
        {
            get
            {
                // Created lazily on first access and then cached, so bindings always get the same
                // instance.
                return this.presetSelectionChanged ?? (this.presetSelectionChanged = new DelegateCommand(this.PresetSelectionChangedExecute, this.PresetSelectionChangedCanExecute));
            }
        }

        public ICommand ParamSelectionChanged
        {
            get
            {
                // The typed command lets the code-behind pass the edited ProductParameters as its
                // argument.
                return this.paramSelectionChanged ?? (this.paramSelectionChanged = new DelegateCommand<ProductParameters>(this.ParamSelectionChangedExecute, this.ParamSelectionChangedCanExecute));
            }
        }

        public AdditionnalDeviceParametersViewModel(KnxDevice selectedDevice)
        {
            // selectedDevice must not be null, because the next line reads its BusDevice.
            this.SelectedDevice = selectedDevice;

            this.proc = new ActivationProcessor(this.SelectedDevice.BusDevice);

            this.allProductParams = new ObservableCollection<ProductAdvancedParameters>();

            FillDeviceParams();

            // Selects the entry just built, or null if nothing was added.
            this.SelectedAdvancedParameter = this.AllProductParams.FirstOrDefault();
        }

        private void FillDeviceParams()
        {
            if (this.SelectedDevice != null)
            {
                var aParams = new ProductAdvancedParameters();
                // Each section is followed directly by its own ordered sub-sections, so the flat
                // list keeps tree order: section 1 with sub-sections ordered 2 and 1, then section
                // 2, gives S1, S1.1, S1.2, S2.
                foreach (var section in this.SelectedDevice.BusDevice.Product.Sections.OrderBy(s => s.Order))
                {
                    // Parent section
                    var sParams = new ParameterSection(section.Id, LocalizationManager.Label(section), section, false);
                    // Keeps the device parameters whose definition id appears in this section's
                    // parameter list.
                    var sectionList = this.SelectedDevice.BusDevice.GetParameters(true).Where(p => section.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                    if (sectionList.Count > 0)
                    {
                        // A section is added only when FillParams produces at least one entry; the
                        // call for sub-sections differs only in its fifth argument.
                        ProductParameterHelper.FillParams(sectionList, sParams.Parameters, this.Proc, false, false, false);
                        if (sParams.Parameters.Count > 0)
                        {
                            aParams.Sections.Add(sParams);
                        }
                    }


                    // Sub sections
                    foreach (var subSection in section.Sections.OrderBy(s => s.Order))
                    {
                        var subSections = new ParameterSection(subSection.Id, LocalizationManager.Label(subSection), subSection, true);
                        var subSectionList = this.SelectedDevice.BusDevice.GetParameters(true).Where(p => subSection.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                        if (subSectionList.Count > 0)
                        {
                            ProductParameterHelper.FillParams(subSectionList, subSections.Parameters, this.Proc, false, true, false);
                            if (subSections.Parameters.Count > 0)
                            {
                                aParams.Sections.Add(subSections);
                            }
                        }
                    }
                }
                // Select current section
                aParams.SelectedSection = aParams.Sections.Count > 0 ? aParams.Sections.First() : null;

                // Preset
                aParams.Preset = ProductParameterHelper.InitPreset(null, this.SelectedDevice.BusDevice, false, Konami.KonamiCode.Instance.IsAdmin);

                this.AllProductParams.AddSorted(aParams);
            }
        }

        private bool PresetSelectionChangedCanExecute()
        {
            // These checks guard every dereference in PresetSelectionChangedExecute, and an empty
            // PossibleItems list disables the command.
            return this.SelectedAdvancedParameter != null && this.SelectedAdvancedParameter.Preset != null && this.SelectedAdvancedParameter.Preset.SelectedItem != null && this.SelectedAdvancedParameter.Preset.PossibleItems.Count > 0;
        }

        private void PresetSelectionChangedExecute()
        {
            // Choosing "None", the value that marks a custom device, applies nothing and skips the
            // rebuild.
            if (this.SelectedAdvancedParameter.Preset.SelectedItem.Value != "None" )
            {
                // The preset is applied only when it differs from the current PresetId, but the
                // rebuild below runs in both cases.
                if (this.SelectedDevice.BusDevice.PresetId != this.SelectedAdvancedParameter.Preset.SelectedItem.Value)
                {
                    ProductParameterHelper.UpdateProductPreset(this.SelectedAdvancedParameter.Preset.SelectedItem.Value, null, this.SelectedDevice.BusDevice, this.Proc, false);
                }
                this.RefreshAllParams(this.SelectedAdvancedParameter.SelectedSection);
            }
        }

        /// <summary>
        /// Rebuilds from the device's current state and selects the new entry, whose selected
        /// section is the first one. First needs FillDeviceParams to have added an entry, which it
        /// does whenever SelectedDevice is set.
        /// </summary>
        private void RefreshAllParams(ParameterSection selectedSection)
        {
            // Empty Param
            this.SelectedAdvancedParameter = null;
            this.AllProductParams.Clear();

            // Refresh Params
            FillDeviceParams();

            // Select Default
            this.SelectedAdvancedParameter = this.AllProductParams.First();
        }

        private bool ParamSelectionChangedCanExecute(ProductParameters obj)
        {
            // Requires a selected section that has parameters, plus a non-null argument; the
            // null-conditional covers the case where nothing is selected.
            return this.selectedAdvancedParameter?.SelectedSection != null && this.selectedAdvancedParameter.SelectedSection.Parameters.Count > 0 && obj != null;
        }

        private void ParamSelectionChangedExecute(ProductParameters obj)
        {
            // Check for empty value with validation rule
            bool areParamsValid = ProductParameterHelper.SelectedParamUpdated(obj, false, this.Proc);
            // When validation rejects the value, for example an empty one, the device is left
            // unchanged.
            if (!areParamsValid)
            {
                return;
            }

            // Saved because the rebuild replaces every section object; its Id is used afterwards
            // to find the matching new section.
            var currentSelectedSection = this.SelectedAdvancedParameter.SelectedSection;

            // Product must become a CUSTOM product
            this.SelectedDevice.BusDevice.PresetId = "None";
            // Saves the device with its PresetId now set to "None" together with the edited value.
            BusDeviceDesigner.ModifyDevice(this.SelectedDevice.BusDevice);

            // Refresh Preset
            this.SelectedAdvancedParameter.Preset = ProductParameterHelper.InitPreset(null, this.SelectedDevice.BusDevice, false, Konami.KonamiCode.Instance.IsAdmin);

            // Refresh params
            this.SelectedAdvancedParameter.SelectedSection.Parameters.Clear();
            // Same filter as in FillDeviceParams, limited to the selected section's CoreSection.
            var sectionList = this.SelectedDevice.BusDevice.GetParameters(true).Where(
                    p => selectedAdvancedParameter.SelectedSection.CoreSection.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
            if (sectionList.Count > 0)
            {
                this.selectedAdvancedParameter.SelectedSection.Parameters.Clear();
                // RefreshAllParams then replaces the whole entry, and the selection is restored by
                // matching the saved section Id; if no section has that Id, SelectedSection
                // becomes null.
                ProductParameterHelper.FillParams(sectionList, this.selectedAdvancedParameter.SelectedSection.Parameters, this.Proc, false, false, false);
            }

            // Refresh all params
            this.RefreshAllParams(null);

            // Select last selected section
            this.SelectedAdvancedParameter.SelectedSection = this.SelectedAdvancedParameter.Sections.FirstOrDefault(s => s.Id == currentSelectedSection.Id);
        }
    }
}
