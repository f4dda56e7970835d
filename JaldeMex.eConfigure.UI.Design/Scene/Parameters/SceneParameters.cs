/*
 * Builds the entry a scene editor shows for one channel. The entry holds a display name made from
 * the domain hierarchy and device name, plus one or two combo inputs for the values the scene
 * stores for that channel. The constructor works out the name and the scene value type from the
 * parent device's Load or Device, then calls FillParams. FillParams reads the stored values from
 * the selected scene by index and selects the matching combo item. The Get…ParamsValues helpers
 * fill each combo's item list for its value type, and FillParams calls them before it tries to
 * match a stored value.
 */
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Resources;
using System.Collections.ObjectModel;
using System.Linq;
using ChannelTypes = Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Model;
using Welsaria.Omega.Core.Design;

namespace JaldeMex.Omega.UI.Design.Scene.Parameters
{
    public class SceneParameters : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Backing field for Member. The constructor writes it directly, so no change notification
        /// fires during construction.
        /// </summary>
        private ChannelViewModel member;
        public ChannelViewModel Member
        {
            get { return member; }
            set
            {
                member = value;
                OnPropertyChanged("Channel");
            }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Set by the constructor from SceneDesigner.GetSceneValueType. FillParams reads it to
        /// choose which item list to build, and the constructor calls FillParams only when it is
        /// not None.
        /// </summary>
        private ChannelTypes.SceneValueType type;

        public ChannelTypes.SceneValueType Type
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Holds one combo for most value types and two for BlindIndex1Shutter. It stays empty when
        /// the type is None or no item could be selected. There is no setter, so bindings keep
        /// seeing the same collection instance.
        /// </summary>
        private ObservableCollection<ComboInput> parameters;
        public ObservableCollection<ComboInput> Parameters
        {
            get { return parameters; }
        }
        public SceneParameters(SceneViewModel selecteScene, ChannelViewModel member)
        {
            this.member = member;
            // The prefix stays empty when the domain type is not Room, Function or Trade, or when
            // a Function domain has no grandparent. Name then starts with a dash, for example
            // "-Lamp".
            string prefix = string.Empty;
            parameters = new ObservableCollection<ComboInput>();
            if (member.ParentDevice.Load != null)
            {
                // A Room uses two levels. For example, room "Kitchen" under "Floor1" with device
                // "Lamp" gives the name "Floor1-Kitchen-Lamp".
                if (member.ParentDevice.Load.Domain.DomainType == DomainType.Room)
                {
                    prefix = member.ParentDevice.Load.Domain.Parent.Name + "-" + member.ParentDevice.Load.Domain.Name;
                }
                else if (member.ParentDevice.Load.Domain.DomainType == DomainType.Function)
                {
                    // A Function domain uses three levels, grandparent-parent-self, but only when
                    // a grandparent exists.
                    if (member.ParentDevice.Load.Domain.Parent.Parent != null)
                    {
                        prefix = member.ParentDevice.Load.Domain.Parent.Parent.Name + "-" + member.ParentDevice.Load.Domain.Parent.Name + "-" + member.ParentDevice.Load.Domain.Name;
                    }
                }
                else if (member.ParentDevice.Load.Domain.DomainType == DomainType.Trade)
                {
                    prefix = member.ParentDevice.Load.Domain.Name;
                }

                // In the Load case the value type comes from the Load itself. The Device block
                // below derives it from member.Function instead.
                this.type = SceneDesigner.GetSceneValueType(member.ParentDevice.Load);
                if (this.type != ChannelTypes.SceneValueType.None)
                {
                    FillParams(selecteScene, member);
                }

                Name = prefix + "-" + member.ParentDevice.Name;
            }
            // This block runs after the Load block, so when both are set, its prefix, type and
            // Name replace the ones computed there.
            if (member.ParentDevice.Device != null)
            {
                if (member.ParentDevice.Device.Domain.DomainType == DomainType.Room)
                {
                    prefix = member.ParentDevice.Device.Domain.Parent.Name + "-" + member.ParentDevice.Device.Domain.Name;
                }
                else if (member.ParentDevice.Device.Domain.DomainType == DomainType.Function)
                {
                    if (member.ParentDevice.Device.Domain.Parent.Parent != null)
                    {
                        prefix = member.ParentDevice.Device.Domain.Parent.Parent.Name + "-" + member.ParentDevice.Device.Domain.Parent.Name + "-" + member.ParentDevice.Device.Domain.Name;
                    }
                }
                else if (member.ParentDevice.Device.Domain.DomainType == DomainType.Trade)
                {
                    prefix = member.ParentDevice.Device.Domain.Name;
                }

                this.type = SceneDesigner.GetSceneValueType(member.Function);
                if (this.type != ChannelTypes.SceneValueType.None)
                {
                    FillParams(selecteScene, member);
                }

                Name = prefix + "-" + member.ParentDevice.Name;

                // Only the Device case appends the channel's own name, for example
                // "Floor1-Kitchen-Lamp-Ch1"; an empty or null channel name is skipped.
                if (!string.IsNullOrEmpty(member.Name))
                {
                    Name = Name + "-" + member.Name;
                }
            }
        }

        /// <summary>
        /// Creates the combo input or inputs for the current type, pre-selects the scene's stored
        /// value when one matches, and appends them to Parameters. It expects type to be set
        /// already.
        /// </summary>
        public void FillParams(SceneViewModel selecteScene, ChannelViewModel member)
        {
            SceneValue sceneValue;
            if (member.ParentDevice.Load != null)
            {
                // Index 1 is the first stored value for this target. BlindIndex1Shutter reads a
                // second value at index 2 further down, from the same Load-or-Function target.
                sceneValue = selecteScene.Scene.GetValue(member.ParentDevice.Load, 1);
            }
            else
            {
                sceneValue = selecteScene.Scene.GetValue(member.Function, 1);
            }

            // The label starts empty and is set to txtParam1 later, only for BlindIndex1Shutter.
            ComboInput comboInput = new ComboInput(string.Empty, string.Empty, true);
            
            // These checks are independent, but at most one can match because type holds a single
            // value. Any other type leaves PossibleItems empty, so nothing gets selected and
            // nothing is added.
            if (type == ChannelTypes.SceneValueType.OnOff)
            {
                GetOnOffParamsValues(comboInput.PossibleItems);
            }

            if (type == ChannelTypes.SceneValueType.Dimming)
            {
                GetDimmingParamsValues(comboInput.PossibleItems);
            }

            if (type == ChannelTypes.SceneValueType.Shutter)
            {
                GetShutterParamsValues(comboInput.PossibleItems);
            }

            if (type == ChannelTypes.SceneValueType.ShutterSimple)
            {
                GetShutterSimpleParamsValues(comboInput.PossibleItems);
            }

            if (type == ChannelTypes.SceneValueType.AcModeSimple)
            {
                GetHvacModeParamsValues(comboInput.PossibleItems);
            }

            if (type == ChannelTypes.SceneValueType.BlindIndex1Shutter)
            {
                GetBlindIndex1ParamsValues(comboInput.PossibleItems);
            }
            
            if (sceneValue != null)
            {
                // Matching compares the value strings exactly. For Dimming, a stored "30" selects
                // "30%", while a stored "35" matches nothing, the selection stays null and the
                // combo is not added. BlindIndex1Shutter instead falls back to its first item, the
                // opened state.
                comboInput.SelectedItem = comboInput.PossibleItems.Where(i => i.Value == sceneValue.Value).FirstOrDefault()
                    ?? (type == ChannelTypes.SceneValueType.BlindIndex1Shutter ? comboInput.PossibleItems.First() : null);
            }
            else
            {
                // With no stored value, the first item becomes the default: Off for Dimming, On
                // for OnOff, and opened for both shutter types.
                comboInput.SelectedItem = comboInput.PossibleItems.Count > 0 ? comboInput.PossibleItems.First() : null;
            }
                        
            // A null selection means either an empty list or an unmatched stored value, and in
            // both cases the combo is left out of Parameters.
            if (comboInput.SelectedItem != null)
            {
                parameters.Add(comboInput);
            }

            if (type == ChannelTypes.SceneValueType.BlindIndex1Shutter)
            {
                // The label is assigned after the combo was added, but Parameters holds this same
                // instance, so the added entry carries the label.
                comboInput.Label = Resources_Design.txtParam1;
                SceneValue sceneValue2 = null;
                if (member.ParentDevice.Load != null)
                {
                    sceneValue2 = selecteScene.Scene.GetValue(member.ParentDevice.Load, 2);
                }
                else
                {
                    sceneValue2 = selecteScene.Scene.GetValue(member.Function, 2);
                }
                
                ComboInput comboInputParam2 = new ComboInput(Resources_Design.txtParam2, string.Empty, true);
                GetBlindIndex2ParamsValue(comboInputParam2.PossibleItems);
                if (sceneValue2 != null)
                {
                    // This falls back to the first item, "0%", when nothing matches. The list
                    // always has eleven items, so First cannot throw here.
                    comboInputParam2.SelectedItem = comboInputParam2.PossibleItems.Where(i => i.Value == sceneValue2.Value).FirstOrDefault() ?? comboInputParam2.PossibleItems.First();
                }
                else
                {
                    comboInputParam2.SelectedItem = comboInputParam2.PossibleItems.First();
                }
                parameters.Add(comboInputParam2);
            }

        }

        /// <summary>
        /// Second BlindIndex1Shutter parameter: percentages from 0 to 100 in steps of ten, with the
        /// value code equal to the percentage.
        /// </summary>
        private void GetBlindIndex2ParamsValue(ObservableCollection<ComboItem> possibleItems)
        {
            possibleItems.Add(new ComboItem("0", "0%"));
            possibleItems.Add(new ComboItem("10", "10%"));
            possibleItems.Add(new ComboItem("20", "20%"));
            possibleItems.Add(new ComboItem("30", "30%"));
            possibleItems.Add(new ComboItem("40", "40%"));
            possibleItems.Add(new ComboItem("50", "50%"));
            possibleItems.Add(new ComboItem("60", "60%"));
            possibleItems.Add(new ComboItem("70", "70%"));
            possibleItems.Add(new ComboItem("80", "80%"));
            possibleItems.Add(new ComboItem("90", "90%"));
            possibleItems.Add(new ComboItem("100", "100%"));
        }

        /// <summary>
        /// Reuses the shutter list, so the first blind parameter uses the same value codes as
        /// Shutter, including "1" for closed.
        /// </summary>
        private void GetBlindIndex1ParamsValues(ObservableCollection<ComboItem> possibleItems)
        {
            GetShutterParamsValues(possibleItems);
        }

        /// <summary>
        /// The codes 1 to 4 map to the comfort, standby, eco and protection texts. Comfort comes
        /// first, so it is the default when nothing is stored.
        /// </summary>
        private void GetHvacModeParamsValues(ObservableCollection<ComboItem> possibleItems)
        {
            possibleItems.Add(new ComboItem("1", Resources_Design.txtSceneComfort));
            possibleItems.Add(new ComboItem("2", Resources_Design.txtSceneStandby));
            possibleItems.Add(new ComboItem("3", Resources_Design.txtSceneEco));
            possibleItems.Add(new ComboItem("4", Resources_Design.txtSceneProtection));
        }

        /// <summary>
        /// There are only two states: "0" is opened and "1" is closed.
        /// </summary>
        private void GetShutterSimpleParamsValues(ObservableCollection<ComboItem> possibleItems)
        {
            possibleItems.Add(new ComboItem("0", Resources_Design.txtSceneOpened));
            possibleItems.Add(new ComboItem("1", Resources_Design.txtSceneClosed));
        }

        /// <summary>
        /// Opened is "0", 10 to 90 are percentages, and closed is coded "1" rather than "100". A
        /// stored value must use these exact codes to be matched in FillParams.
        /// </summary>
        private void GetShutterParamsValues(ObservableCollection<ComboItem> possibleItems)
        {
            possibleItems.Add(new ComboItem("0", Resources_Design.txtSceneOpened));
            possibleItems.Add(new ComboItem("10", "10%"));
            possibleItems.Add(new ComboItem("20", "20%"));
            possibleItems.Add(new ComboItem("30", "30%"));
            possibleItems.Add(new ComboItem("40", "40%"));
            possibleItems.Add(new ComboItem("50", "50%"));
            possibleItems.Add(new ComboItem("60", "60%"));
            possibleItems.Add(new ComboItem("70", "70%"));
            possibleItems.Add(new ComboItem("80", "80%"));
            possibleItems.Add(new ComboItem("90", "90%"));
            possibleItems.Add(new ComboItem("1", Resources_Design.txtSceneClosed));
        }

        /// <summary>
        /// Zero is shown as Off, and the remaining steps run from 10% to 100% with the value code
        /// equal to the percentage.
        /// </summary>
        private void GetDimmingParamsValues(ObservableCollection<ComboItem> possibleItems)
        {
            possibleItems.Add(new ComboItem("0", Resources_Design.txtSceneOff));
            possibleItems.Add(new ComboItem("10", "10%"));
            possibleItems.Add(new ComboItem("20", "20%"));
            possibleItems.Add(new ComboItem("30", "30%"));
            possibleItems.Add(new ComboItem("40", "40%"));
            possibleItems.Add(new ComboItem("50", "50%"));
            possibleItems.Add(new ComboItem("60", "60%"));
            possibleItems.Add(new ComboItem("70", "70%"));
            possibleItems.Add(new ComboItem("80", "80%"));
            possibleItems.Add(new ComboItem("90", "90%"));
            possibleItems.Add(new ComboItem("100", "100%"));
        }
            

        /// <summary>
        /// On ("1") comes first, so it becomes the default selection when the scene stores no
        /// value.
        /// </summary>
        private void GetOnOffParamsValues(ObservableCollection<ComboItem> possibleItems)
        {
            possibleItems.Add(new ComboItem("1", Resources_Design.txtSceneOn));
            possibleItems.Add(new ComboItem("0", Resources_Design.txtSceneOff));
        }

        
    }
}
