/*
 * Builds the editable rows and preset combo boxes that a grid shows for a bus device, a load
 * (power device) or a channel function, and writes the user's edits back through an
 * ActivationProcessor. FillParams turns each visible BusParameter into a ProductParameters row
 * holding a ComboInput, TextInput or CheckInput. valueToCoreFromParam reads a row's control back
 * into a core value string, and SaveParamToCore hands it to CheckThenCommit, which dry-runs
 * activation and commits only when no linked function would be deactivated. The preset combos use
 * two reserved values, "NoPreset" and "None", which the Update methods treat specially. After a
 * refused change, RestoreParamValue can put back a parameter's OldValue.
 */
using JaldeMex.Omega.Common.Controls.Parameters;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Library.ParameterTypes;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace JaldeMex.Omega.Common.Controls.OmegaProduct
{
    public static class ProductParameterHelper
    {
        #region members
        /// <summary>
        /// Preset ids that contain this substring anywhere are left out of the preset combos for
        /// non-admin callers, both for products and for channels.
        /// </summary>
        private const string adminPreset = "_test";
        /// <summary>
        /// Shared by every caller because the class is static; CheckThenCommit sets it back to null
        /// each time it runs.
        /// </summary>
        private static IFunction functionDeactivated = null;

        #endregion members

        #region public methods - static

        /// <summary>
		/// Fill the collection of ProductParameters to display them in help panel grid
		/// </summary>
		/// <param name="busParams"></param>
		/// <param name="resultParams"></param>
		/// <param name="proc"></param>
		/// <param name="isLoad"></param>
		/// <param name="isChannel"></param>
		/// <param name="isBasic"></param>
		public static void FillParams(IReadOnlyCollection<BusParameter> busParams, ObservableCollection<ProductParameters> resultParams, ActivationProcessor proc, bool isLoad, bool isChannel, bool isBasic = false)
        {
            // add parameters to Grid
            foreach (BusParameter p in busParams.OrderBy(p => p.Definition.Order))
            {
                // The processor supplies the working ProcessingParameter for the bus parameter.
                // Its Parameter gives the definition and stored value shown in the row, and its
                // Value may hold an edit that has not been committed yet.
                ProcessingParameter procParam = proc.GetProcessingParameter(p);
                var param = procParam.Parameter;

                // Invisible parameters get no row. A row whose definition has no Type is built but
                // never added, because every resultParams.Add sits inside a type branch below.
                if (param.Definition.IsVisible)
                {
                    ProductParameters resultItem = new ProductParameters(procParam, param, isChannel);

                    if (param.Definition.Type != null)
                    {
                        string label;
                        // In basic mode the short basic label is used when present, and the full
                        // label is the fallback.
                        if (isBasic)
                        {
                            label = !String.IsNullOrEmpty(LocalizationManager.BasicLabel(param.Definition)) ? LocalizationManager.BasicLabel(param.Definition) : LocalizationManager.Label(param.Definition);

                            // A leading space on the label becomes a visible marker. For example,
                            // " Delay" becomes "> Delay" in basic mode and "\t> Delay" in the
                            // advanced branch below.
                            if (label.StartsWith(" "))
                            {
                                label = "> " + label.Trim();
                            }
                            // In basic mode the range and unit are added to the label. For
                            // example, label "Delay", Min 0, Max 60 and unit "s" give "Delay
                            // [0..60 s]".
                            if (param.Definition.Type.RangeParameter != null)
                            {
                                var min = param.Definition.Type.RangeParameter.Min;
                                var max = param.Definition.Type.RangeParameter.Max;
                                label = String.Format("{0} [{1}..{2} {3}]", label, min, max, LocalizationManager.Unit(param.Definition.Type));
                            }
                        }
                        else
                        {
                            // In advanced mode both labels appear, as "Full (Basic)", only when a
                            // basic label exists and differs from the full one. Otherwise only the
                            // full label is shown.
                            if (!String.IsNullOrEmpty(LocalizationManager.BasicLabel(param.Definition)) && LocalizationManager.BasicLabel(param.Definition) != LocalizationManager.Label(param.Definition))
                            {
                                label = LocalizationManager.Label(param.Definition) + " (" + LocalizationManager.BasicLabel(param.Definition) + ")";
                            }
                            else
                            {
                                label = LocalizationManager.Label(param.Definition);
                            }

                            if (label.StartsWith(" "))
                            {
                                label = "\t> " + label.Trim();
                            }
                        }

                        // A LIST type flagged IsCheckBox gets no combo here and is handled by the
                        // checkbox branch further down.
                        if (param.Definition.Type.Type.Equals(ParameterTypeType.LIST) && !param.Definition.Type.IsCheckBox)
                        {
                            // ComboBox
                            ComboInput inputCombo = new ComboInput(label, LocalizationManager.Description(param.Definition), param.Definition.IsReadOnly);

                            // When Items is null, the combo is still added, but it has no items
                            // and no selection.
                            if (param.Definition.Type.ListParameter.Items != null)
                            {
                                List<ListItem> items;

                                if (isBasic)
                                {
                                    // Basic mode offers only the list items marked IsBasic, so the
                                    // stored value may not be among them.
                                    items = param.Definition.Type.ListParameter.Items.Where(i => i.IsBasic == true).ToList();
                                }
                                else
                                {
                                    items = param.Definition.Type.ListParameter.Items.ToList();
                                }

                                // add list's items to combobox
                                foreach (var item in items)
                                {
                                    string itemLabel;

                                    // Item labels follow the same basic or advanced rule as the
                                    // parameter label above.
                                    if (isBasic)
                                    {
                                        itemLabel = !String.IsNullOrEmpty(LocalizationManager.BasicLabel(item)) ? LocalizationManager.BasicLabel(item) : LocalizationManager.Label(item);
                                    }
                                    else
                                    {
                                        if (!String.IsNullOrEmpty(LocalizationManager.BasicLabel(item)) && LocalizationManager.BasicLabel(item) != LocalizationManager.Label(item))
                                        {
                                            itemLabel = LocalizationManager.Label(item) + " (" + LocalizationManager.BasicLabel(item) + ")";
                                        }
                                        else
                                        {
                                            itemLabel = LocalizationManager.Label(item);
                                        }
                                    }

                                    inputCombo.PossibleItems.Add(new ComboItem(item.Value, itemLabel));
                                }

                                // For a load the stored parameter value is selected. For other
                                // rows the processor's pending value is used.
                                string paramValue = isLoad ? param.Value : procParam.Value;
                                // Matching is by Value string. If nothing matches, SelectedItem
                                // stays null.
                                inputCombo.SelectedItem = inputCombo.PossibleItems.FirstOrDefault(i => i.Value == paramValue);

                                // when basic mode: add 'Advanced Parameters' to let user visualize the correct value
                                if (isBasic && inputCombo.SelectedItem == null)
                                {
                                    inputCombo.PossibleItems.Insert(0, new ComboItem(Resources.Resources_Controls.lblAdvancedParams, Resources.Resources_Controls.lblAdvancedParams));
                                    inputCombo.SelectedItem = inputCombo.PossibleItems.First();
                                }
                            }

                            resultItem.InputParam = inputCombo;
                            resultParams.Add(resultItem);
                        }

                        if (param.Definition.Type.Type.Equals(ParameterTypeType.RANGE))
                        {
                            // TextBox
                            TextInput inputText = new TextInput(label, LocalizationManager.Description(param.Definition), param.Definition.IsReadOnly);

                            // Unlike the combo, the text box always shows the stored param.Value,
                            // whatever isLoad is.
                            inputText.Content = param.Value;
                            // Format, Min and Max are kept on the input so that
                            // valueToCoreFromParam can validate the typed text later.
                            inputText.Format = param.Definition.Type.RangeParameter.Format;
                            inputText.Min = param.Definition.Type.RangeParameter.Min;
                            inputText.Max = param.Definition.Type.RangeParameter.Max;

                            resultItem.InputParam = inputText;
                            resultParams.Add(resultItem);
                        }

                        if (param.Definition.Type.IsCheckBox)
                        {
                            // Checkbox
                            CheckInput inputCheck = new CheckInput(label, LocalizationManager.Description(param.Definition), param.Definition.IsReadOnly);

                            // The box is checked only for the exact string "1". Any other value,
                            // including null, leaves it unchecked.
                            inputCheck.IsChecked = param.Value == "1";

                            resultItem.InputParam = inputCheck;
                            resultParams.Add(resultItem);
                        }
                    }

                    BusFunction bf;
                    // For parameters owned by a BusFunction, this assignment replaces the
                    // read-only flag passed at construction. The input is locked only when the
                    // definition is IsLockedForScene and the function's preset is a scene.
                    if ((bf = param.Parent as BusFunction) != null && resultItem.InputParam != null)
                    {
                        resultItem.InputParam.IsReadOnly = param.Definition.IsLockedForScene && bf.Preset != null && bf.Preset.IsScene;
                    }
                }
            }
        }

        /// <summary>
        /// Specific for product
        /// </summary>
        /// <param name="powerDevice"></param>
        /// <param name="busDevice"></param>
        /// <param name="isLoad"></param>
        /// <param name="isAdmin"></param>
        /// <returns></returns>
        public static ComboInput InitPreset(PowerDevice powerDevice, BusDevice busDevice, bool isLoad, bool isAdmin)
        {
            // Returns null when the relevant source has no presets: powerDevice.Presets for a
            // load, busDevice.Product.Presets otherwise. On the load path, busDevice is never
            // dereferenced.
            if ((isLoad && powerDevice.Presets != null && powerDevice.Presets.Any()) || (!isLoad && busDevice.Product.Presets != null && busDevice.Product.Presets.Count > 0))
            {
                bool isNoPreset = true;
                ComboInput comboPreset = new ComboInput("Preset", string.Empty, true);

                if (isLoad)
                {
                    // Admins see every load preset in Order. Other callers lose presets whose id
                    // contains adminPreset, and scene presets as well.
                    foreach (var preset in isAdmin ? powerDevice.Presets.OrderBy(p => p.Order) : powerDevice.Presets.Where(p => !p.Id.Contains(adminPreset) && !p.IsScene).OrderBy(p => p.Order))
                    {
                        // In both branches, presets whose localized label is exactly "Scene" are
                        // skipped.
                        if (LocalizationManager.Label(preset) != "Scene")
                        {
                            comboPreset.PossibleItems.Add(new ComboItem(preset.Id, LocalizationManager.Label(preset)));
                            // On the load path a default preset only clears isNoPreset and is not
                            // selected. The selection comes from the PresetId match at the end, or
                            // stays null.
                            if (preset.IsDefault)
                            {
                                isNoPreset = false;
                            }
                        }
                    }
                }
                else
                {
                    // On the product path, non-admins lose only the admin presets. Scene presets
                    // are filtered only by the "Scene" label check.
                    var presets = isAdmin ? busDevice.Product.Presets : busDevice.Product.Presets.Where(p => !p.Id.Contains(adminPreset));
                    foreach (var preset in presets.OrderBy(p => p.Order))
                    {
                        if (LocalizationManager.Label(preset) != "Scene")
                        {
                            var comboItem = new ComboItem(preset.Id, LocalizationManager.Label(preset));

                            comboPreset.PossibleItems.Add(comboItem);
                            // display description of preset in help panel - specific for product
                            comboPreset.Description = LocalizationManager.Description(preset);

                            if (preset.IsDefault)
                            {
                                isNoPreset = false;
                                // A default preset is preselected here, and a later PresetId match
                                // can replace that selection.
                                comboPreset.SelectedItem = comboItem;
                            }
                        }
                    }
                }

                // When no listed preset is marked default, a "NoPreset" entry goes on top and is
                // selected.
                if (isNoPreset)
                {
                    comboPreset.PossibleItems.Insert(0, new ComboItem("NoPreset", Resources.Resources_Controls.cmbNoPreset));
                    comboPreset.SelectedItem = comboPreset.PossibleItems.First();
                }

                string presetId = isLoad ? powerDevice.PresetId : busDevice.PresetId;
                // A PresetId of "None" puts an advanced-parameters entry on top, selects it and
                // returns without matching the other entries.
                if (presetId == "None")
                {
                    comboPreset.PossibleItems.Insert(0, new ComboItem("None", Resources.Resources_Controls.lblAdvancedParams));
                    comboPreset.SelectedItem = comboPreset.PossibleItems.First();
                    return comboPreset;
                }

                // Otherwise the last entry whose Value equals presetId is selected. With no match,
                // the earlier selection (default, NoPreset or null) is kept.
                foreach (var item in comboPreset.PossibleItems)
                {
                    if (item.Value == presetId)
                    {
                        comboPreset.SelectedItem = item;
                    }
                }

                return comboPreset;
            }

            return null;
        }

        /// <summary>
        /// Specific for channel
        /// </summary>
        /// <param name="isLoad"></param>
        public static ComboInput InitChannelPreset(BusFunction channelFunction, bool isLoad, bool isAdmin)
        {
            // Returns null for loads or a null function. Returns an empty combo with no selection
            // when the channel type has no presets.
            if (!isLoad && channelFunction != null)
            {
                ComboInput comboChannelPreset = new ComboInput(Resources.Resources_Controls.txtChannelPreset, string.Empty, true);
                var presets = channelFunction.Channel.Type.Presets;

                if (presets != null && presets.Count > 0)
                {
                    bool isNoPreset = true;

                    // Non-admin callers lose presets whose id contains adminPreset.
                    var availablePresets = isAdmin ? presets : presets.Where(p => !p.Id.Contains(adminPreset));

                    // When the function's current preset is a scene, the combo lists only that
                    // scene, without admin filtering. Nothing is preselected, so the PresetId
                    // match below decides the selection.
                    if (channelFunction.Preset != null && channelFunction.Preset.IsScene)
                    {
                        ComboItem scenePresetItem = new ComboItem(channelFunction.Preset.Id, LocalizationManager.Label(channelFunction.Preset));
                        comboChannelPreset.PossibleItems.Add(scenePresetItem);
                        isNoPreset = false;
                    }
                    else
                    {
                        // Otherwise the non-scene presets are listed in Order, and the default
                        // one, if present, is preselected.
                        foreach (var channelPreset in availablePresets.OrderBy(p => p.Order))
                        {
                            if (!channelPreset.IsScene)
                            {
                                ComboItem defItem = new ComboItem(channelPreset.Id, LocalizationManager.Label(channelPreset));
                                comboChannelPreset.PossibleItems.Add(defItem);

                                if (channelPreset.IsDefault)
                                {
                                    isNoPreset = false;
                                    comboChannelPreset.SelectedItem = defItem;
                                }
                            }
                        }
                    }
                    // Same fallback as for products: without a default, "NoPreset" is inserted at
                    // index 0 and selected.
                    if (isNoPreset)
                    {
                        comboChannelPreset.PossibleItems.Insert(0, new ComboItem("NoPreset", Resources.Resources_Controls.cmbNoPreset));
                        comboChannelPreset.SelectedItem = comboChannelPreset.PossibleItems.First();
                    }

                    // "None" again means advanced parameters. It is inserted on top and selected,
                    // and the method returns early.
                    if (channelFunction.PresetId == "None")
                    {
                        comboChannelPreset.PossibleItems.Insert(0, new ComboItem("None", Resources.Resources_Controls.lblAdvancedParams));
                        comboChannelPreset.SelectedItem = comboChannelPreset.PossibleItems.First();
                        return comboChannelPreset;
                    }

                    // The last entry matching the function's PresetId wins. With no match, the
                    // prior selection stays.
                    foreach (var item in comboChannelPreset.PossibleItems)
                    {
                        if (item.Value == channelFunction.PresetId)
                        {
                            comboChannelPreset.SelectedItem = item;
                        }
                    }
                }

                return comboChannelPreset;
            }

            return null;
        }

        /// <summary>
        /// We can't manage product preset now so we just apply Preset to product and not front end.
        /// </summary>
        /// <param name="presetValue"></param>
        /// <param name="powerDevice"></param>
        /// <param name="busDevice"></param>
        /// <param name="proc"></param>
        /// <param name="isLoad"></param>
        /// <returns></returns>
        public static bool UpdateProductPreset(string presetValue, PowerDevice powerDevice, BusDevice busDevice, ActivationProcessor proc, bool isLoad = false, string oldPresetValue = null)
        {
            // "None" is the advanced-parameters entry. Choosing it applies nothing, and the method
            // returns false.
            if (presetValue == "None")
            {
                return false;
            }

            if (presetValue == "NoPreset")
            {
                if (isLoad)
                {
                    // For a load, NoPreset clears the preset and then re-applies the load to every
                    // connected bus function.
                    BusFunctionDesigner.ApplyPreset(powerDevice, null, null, true);

                    if (powerDevice.IsConnected)
                    {
                        foreach (var f in powerDevice.GetConnectedFunctions())
                        {
                            PowerDesigner.ApplyToBusFunction(powerDevice, f);
                        }
                    }
                }
                else
                {
                    // For a device, NoPreset clears the preset, resets every processing parameter
                    // to its definition default and commits at once. That commit happens before
                    // CheckThenCommit runs below.
                    BusDeviceDesigner.ApplyPreset(busDevice, null, null, true);

                    foreach (var procParam in proc.ProcessingParameters.Values)
                    {
                        procParam.Value = procParam.Parameter.Definition.DefaultValue;
                    }

                    proc.Commit();
                }
            }
            else
            {
                if (isLoad)
                {
                    // First throws InvalidOperationException when no load preset has this id.
                    // After applying, the preset is propagated to every connected function.
                    BusFunctionDesigner.ApplyPreset(powerDevice, powerDevice.Presets.First(p => p.Id == presetValue), proc, false);

                    if (powerDevice.IsConnected)
                    {
                        foreach (var f in powerDevice.GetConnectedFunctions())
                        {
                            PowerDesigner.ApplyToBusFunction(powerDevice, f);
                        }
                    }
                }
                else
                {
                    // First throws InvalidOperationException when the product has no preset with
                    // this id.
                    BusDeviceDesigner.ApplyPreset(busDevice, busDevice.Product.Presets.First(p => p.Id == presetValue), proc, false);
                }
            }

            // When the check refuses the change and the previous value was not "None", the old
            // preset is applied again. An old id that is no longer found is applied as a null
            // preset with a null processor.
            bool canCommit = CheckThenCommit(proc, busDevice, powerDevice, isLoad);
            // When oldPresetValue is "None", a refused check falls through and the method returns
            // true. When oldPresetValue is null, nothing is re-applied and the method returns
            // false.
            if (!canCommit && oldPresetValue != "None")
            {
                if (oldPresetValue != null)
                {
                    if (isLoad)
                    {
                        var oldLoadPreset = powerDevice.Presets.FirstOrDefault(p => p.Id == oldPresetValue);
                        BusFunctionDesigner.ApplyPreset(powerDevice, oldLoadPreset, oldLoadPreset != null ? proc : null, true);
                    }
                    else
                    {
                        var oldPreset = busDevice.Product.Presets.FirstOrDefault(p => p.Id == oldPresetValue);
                        BusDeviceDesigner.ApplyPreset(busDevice, oldPreset, oldPreset != null ? proc : null, true);
                    }
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Specific for channel
        /// </summary>
        /// <param name="presetValue"></param>
        /// <param name="channelFunction"></param>
        /// <param name="isLoad"></param>
        /// <param name="proc"></param>
        public static void UpdateChannelPreset(string presetValue, BusFunction channelFunction, bool isLoad, ActivationProcessor proc)
        {
            // A function whose current PresetId is exactly "_test_scene" is left untouched for any
            // presetValue.
            if (channelFunction.PresetId == "_test_scene")
            {
                return;
            }

            // "None" (advanced parameters) changes nothing.
            if (presetValue == "None")
            {
                return;
            }

            if (presetValue == "NoPreset")
            {
                BusFunctionDesigner.ApplyPreset(channelFunction, null, null, true);
                // NoPreset resets each parameter returned by GetParameters(true) to its definition
                // default through the processor, then commits. Unlike UpdateProductPreset, no link
                // check is made.
                foreach (var procParam in channelFunction.GetParameters(true).Select(p => proc.GetProcessingParameter(p)))
                {
                    procParam.Value = procParam.Parameter.Definition.DefaultValue;
                }
                proc.Commit();
            }
            else
            {
                // First throws InvalidOperationException for an unknown id. The named preset is
                // applied with the processor, and this method runs no commit or link check itself.
                BusFunctionDesigner.ApplyPreset(channelFunction, channelFunction.Channel.Type.Presets.First(p => p.Id == presetValue), proc, true);
            }
        }

        /// <summary>
        /// Converts a row's control back to the string form used by the core. An empty string
        /// stands for an empty or invalid entry.
        /// </summary>
        public static string valueToCoreFromParam(ProductParameters selectedParam)
        {
            if (selectedParam.InputParam is ComboInput)
            {
                // A selection is required: a null SelectedItem raises NullReferenceException. Note
                // that the basic-mode placeholder returns its localized text as the value.
                return (selectedParam.InputParam as ComboInput).SelectedItem.Value;
            }
            else if (selectedParam.InputParam is TextInput)
            {
                TextInput textBox = selectedParam.InputParam as TextInput;

                if (String.IsNullOrEmpty(textBox.Content))
                {
                    return String.Empty;
                }

                bool isValid = false;
                // Numeric formats are parsed with Double.TryParse in the current culture and
                // checked inclusively against Min..Max. For example, with Min 0 and Max 100, "50"
                // is returned and "150" or "abc" give "".
                if (textBox.Format != Welsaria.Omega.Core.Library.ParameterTypes.DataFormat.STRING)
                {
                    double parsedValue;
                    isValid = Double.TryParse(textBox.Content, out parsedValue) && parsedValue >= textBox.Min && parsedValue <= textBox.Max;
                }
                else
                {
                    // For STRING format, Min and Max bound the text length. For example, with Min
                    // 1 and Max 8, "abcdefghi" (9 characters) gives "".
                    isValid = textBox.Content.Length >= textBox.Min && textBox.Content.Length <= textBox.Max;
                }

                if (isValid)
                {
                    return textBox.Content;
                }
                else
                {
                    return String.Empty;
                }
            }
            else if (selectedParam.InputParam is CheckInput)
            {
                CheckInput checkBox = selectedParam.InputParam as CheckInput;
                // Produces the same "1"/"0" encoding that FillParams reads when it sets IsChecked.
                return checkBox.IsChecked == true ? "1" : "0";
            }

            // Any other input type, or a row with no input at all, yields an empty string.
            return String.Empty;
        }

        /// <summary>
        /// Called when a value of parameter is changed. The new value is agregate to processing parameter. We need to
        /// compute activation for this modification and only commit if our parameter is authorized to change. Else we
        /// display an errors.
        /// </summary>
        /// <param name="selectedParam"></param>
        public static bool SelectedParamUpdated(ProductParameters selectedParam, bool isLoad, ActivationProcessor proc, BusDevice device = null, PowerDevice load = null)
        {
            //change value
            string valueToCore = valueToCoreFromParam(selectedParam);
            //save modification to data core and check activation
            return SaveParamToCore(isLoad, proc, selectedParam, valueToCore, device, load);
        }

        /// <summary>
        /// Change the name of related channel if product is MultiTouch 8 or 10 and modified parameter is screen-name-*
        /// </summary>
        /// <param name="selectedParam"></param>
        /// <param name="paramValue"></param>
        /// <param name="device"></param>
        /// <returns></returns>
        public static string ChangeChannelNameForMultitouch(ProductParameters selectedParam, string paramValue, BusDevice device)
        {
            // Returns the id of the last renamed function, or an empty string when nothing was
            // renamed.
            string ownerId = string.Empty;
            // Only products whose ProductId starts with "MTN6215" qualify, and only when the
            // edited parameter id starts with "screen-name-".
            if (device.CatalogProduct.ProductId.StartsWith("MTN6215") && selectedParam.ProcParamDevice.Parameter.Definition.Id.StartsWith("screen-name-"))
            {
                var functions = device.GetAllFunctions();
                // The screen number is just the last character of the parameter id.
                // "screen-name-3" gives '3' and matches channel ids starting "screen3", so the
                // prefix test also matches "screen30".
                char screenNumber = selectedParam.ProcParamDevice.Parameter.Definition.Id.Last();
                foreach (var f in functions)
                {
                    if (f.Channel.Id.StartsWith("screen" + screenNumber.ToString()))
                    {
                        // Only channels ending in "button" or "button1" are renamed. Each is saved
                        // right away, separately from any processor commit.
                        if (f.Channel.Id.EndsWith("button") || f.Channel.Id.EndsWith("button1"))
                        {
                            ownerId = f.Id.ToString();
                            f.Name = paramValue;
                            f.Save();
                        }
                    }
                }
            }
            return ownerId;
        }

        /// <summary>
        /// update param grid when unsuccessfull activation
        /// </summary>
        /// <param name="proc"></param>
        /// <param name="param"></param>
        public static void RestoreParamValue(ActivationProcessor proc, ProductParameters param)
        {
            ProcessingParameter procParam;
            // Rows with no processing parameter are ignored.
            if ((procParam = param.ProcParamDevice) == null)
            {
                return;
            }

            // If nothing differs from OldValue, nothing is registered or committed.
            if (procParam.Value == procParam.OldValue) // no changes needed
            {
                return;
            }

            // OldValue is written back and registered as an undo update, and the commit then
            // applies the reverted state.
            procParam.Value = procParam.OldValue;
            proc.AddUpdatedParameter(procParam, undo: true);
            proc.Commit();
        }

        #endregion public methods - static
        #region private methods - static

        /// <summary>
        /// Returns false both when the value is unchanged and when CheckThenCommit refuses it. A
        /// row without a processing parameter returns true and leaves the processor untouched.
        /// </summary>
        private static bool SaveParamToCore(bool isLoad, ActivationProcessor proc, ProductParameters selectedParam, string paramValue, BusDevice device, PowerDevice load)
        {
            // The new value is stored and registered as updated before the check, so a refused
            // change stays in the processor. RestoreParamValue can then put OldValue back.
            if (selectedParam.ProcParamDevice != null)
            {
                // value unchanged
                if (selectedParam.ProcParamDevice.Value == paramValue)
                    return false;

                // change value
                selectedParam.ProcParamDevice.Value = paramValue;

                // add updated parameter
                proc.AddUpdatedParameter(selectedParam.ProcParamDevice, undo: false);

                // Commits only when no linked function would be deactivated, and reports the
                // outcome to the caller.
                return CheckThenCommit(proc, device, load, isLoad);
            }

            return true;
        }

        /// <summary>
        /// Finds the functions that the pending changes would deactivate and refuses the change
        /// when any of them belongs to one of the load's or device's links. A refusal shows a
        /// critical dialog naming those functions and returns false without committing. Every other
        /// path commits and returns true.
        /// </summary>
        private static bool CheckThenCommit(ActivationProcessor proc, BusDevice device, PowerDevice load, bool isLoad)
        {
            // Cleared at the start of every check.
            functionDeactivated = null;

            // save active functions
            IEnumerable<IFunction> beforeCommit = proc.GetActiveFunctions();

            // find functions to deactivate
            IEnumerable<IFunction> deactivated = null;
            // A dry run computes the new activation without committing it. The active set read
            // afterwards is compared with the set captured before.
            proc.ComputeActivation(dryRun: true);
            if (proc.HasFunctionActivationsChanged)
            {
                // When activations did not change, deactivated stays null, the link check is
                // skipped and the change is committed.
                deactivated = beforeCommit.Except(proc.GetActiveFunctions());
            }

            IReadOnlyCollection<Link> links = null;

            // On the load path, load must not be null because its links are always read.
            if (isLoad)
            {
                links = load.GetLinks();
            }
            else
            {
                // A device path without a device commits without any link check.
                if (device == null)
                {
                    proc.Commit();
                    return true;
                }
                links = device.GetLinks();
            }

            // Deactivations matter only when the load or device has links at all.
            if (deactivated != null && links.Any())
            {
                string functionNames = string.Empty;
                bool isCciThreshold = false;
                foreach (var l in links)
                {
                    foreach (var function in l.GetFunctions(FunctionType.All))
                    {
                        foreach (var df in deactivated)
                        {
                            // Each deactivated function found in a link adds " " plus its name.
                            // For example, "A" then "B" give " A B". isCciThreshold is set on each
                            // match, so it ends up reflecting the link of the last match.
                            if (function.Id == df.Id)
                            {
                                // specific rule - products chnl have only 1 link  generaly, but cci threshold riule may have 2 -> applicable to Link only
                                isCciThreshold = l.LinkType == LinkType.CciThreshold;
                                // build menbers of link
                                functionNames = functionNames + " " + function.Name;
                            }
                        }
                    }
                }

                if (functionNames != string.Empty)
                {
                    // A CciThreshold link chooses the scene message text, and any other link
                    // chooses the link message. Both use the same title, an Ok button and a
                    // critical icon.
                    if (isCciThreshold)
                    {
                        ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, String.Format(Resources.Resources_Controls.txtChannelChangedHasScene, functionNames), true, Resources.Resources_Controls.titleChannelChangedHasLink, DialogButtons.Ok, DialogIcon.CriticalNotification, "", "");
                    }
                    else
                    {
                        ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, String.Format(Resources.Resources_Controls.txtChannelChangedHasLink, functionNames), true, Resources.Resources_Controls.titleChannelChangedHasLink, DialogButtons.Ok, DialogIcon.CriticalNotification, "", "");
                    }
                    // Nothing is committed on refusal, and any rollback is left to the caller, as
                    // UpdateProductPreset does with the old preset.
                    return false;
                }
                // Deactivated functions that belong to no link do not block the change.
                proc.Commit();
                return true;
            }

            proc.Commit();
            return true;
        }
		#endregion private methods - static
	}
}
