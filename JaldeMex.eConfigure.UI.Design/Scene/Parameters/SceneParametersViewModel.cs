/*
 * Holds the parameter entries for the members of one scene, split into device and load lists, and
 * writes the chosen values back to the scene model. The constructor fills both lists from the
 * scene's Members and then listens for additions and removals to keep them in step. A parameter
 * selection is written through SceneDesigner only when the view has first set IsUserInteraction.
 * The flag is cleared after each write, so a later change made in code is not written.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Model;
using ChannelTypes = Welsaria.Omega.Core.Library.ChannelTypes;
using System.Linq;

namespace JaldeMex.Omega.UI.Design.Scene.Parameters
{
    public class SceneParametersViewModel : NotifyPropertyChangedBase
    {
        private SceneViewModel selectedScene;
        public SceneViewModel SelectedScene
        {
            get { return selectedScene; }
            set
            {
                selectedScene = value;
                OnPropertyChanged("SelectedScene");
            }
        }

        private ObservableCollection<SceneParameters> devicesParameters;
        public ObservableCollection<SceneParameters> DevicesParameters
        {
            get { return devicesParameters; }
        }

        private ObservableCollection<SceneParameters> loadsParameters;
        public ObservableCollection<SceneParameters> LoadsParameters
        {
            get { return loadsParameters; }
        }

        /// <summary>
        /// Set by the view on mouse press and reset at the end of ParamSelectionChangedExecute, so
        /// each flag permits one write.
        /// </summary>
        public bool IsUserInteraction { get; set; }
        public SceneParametersViewModel(SceneViewModel selectedScene)
        {
            this.selectedScene = selectedScene;
            this.devicesParameters = new ObservableCollection<SceneParameters>();
            this.loadsParameters = new ObservableCollection<SceneParameters>();
            

            // With a null scene both lists stay empty and no collection handler is attached.
            if (SelectedScene != null)
            {
                InitParams();
                SelectedScene.Members.CollectionChanged += Members_CollectionChanged;
            }
        }

        private void Members_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled, so Replace, Move and Reset leave the parameter
            // lists unchanged.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (ChannelViewModel member in e.Action == NotifyCollectionChangedAction.Add ? e.NewItems : e.OldItems)
                {
                    UpdateMembers(member);
                }
            }
        }

        private void InitParams()
        {
            foreach (ChannelViewModel member in this.selectedScene.Members)
            {
                AddMemberParameter(member);
            }
        }

        private void AddMemberParameter(ChannelViewModel member)
        {
            
            SceneParameters sceneParam = new SceneParameters(SelectedScene, member);
            // A member goes to DevicesParameters only if it has a parent device and its channel
            // scene type is Device. Every other member, including one with no device, goes to
            // LoadsParameters.
            if (member.ParentDevice.Device != null && member.Function.Channel.Type.SceneType == ChannelTypes.SceneType.Device)
            {
                DevicesParameters.Add(sceneParam);
            }
            else
            {
                LoadsParameters.Add(sceneParam);
            }

        }
        public void UpdateMembers(ChannelViewModel member)
        {
            
            // The member's own IsInSelectedScene flag decides between add and remove, whatever the
            // collection action was.
            if (member.IsInSelectedScene)
            {
                AddMemberParameter(member);
            }
            else
            {
                SceneParameters sceneParam = null;
                // Removal checks the same condition as AddMemberParameter, so it searches the list
                // the entry was placed in. If no entry matches, FirstOrDefault yields null and
                // Remove(null) leaves the list unchanged.
                if (member.ParentDevice.Device != null && member.Function.Channel.Type.SceneType == ChannelTypes.SceneType.Device)
                {
                    sceneParam = DevicesParameters.Where(p => p.Member == member).FirstOrDefault();
                    DevicesParameters.Remove(sceneParam);
                }
                else
                {
                    sceneParam = LoadsParameters.Where(p => p.Member == member).FirstOrDefault();
                    LoadsParameters.Remove(sceneParam);
                }
                
            }
        }

        private ICommand paramSelectionChanged;

        public ICommand ParamSelectionChanged
        {
            get
            {
                // The command is created lazily on first access and then reused.
                return paramSelectionChanged ??
                    (paramSelectionChanged = new DelegateCommand<SceneParameters>(ParamSelectionChangedExecute, ParamSelectionChangedCanExecute));
            }
        }
        
        private bool ParamSelectionChangedCanExecute(SceneParameters obj)
        {
            return SelectedScene != null && obj != null && IsUserInteraction;
        }

        private void ParamSelectionChangedExecute(SceneParameters obj)
        {
            IFunction function;
            // A parent device's Load, when present, takes precedence over the member's own
            // function as the actuator target.
            if (obj.Member.ParentDevice.Load != null)
            {
                function = obj.Member.ParentDevice.Load;
            }
            else
            {
                function = obj.Member.Function;
            }

            // The first parameter's selected value is written as actuator value 1. A shutter also
            // writes its second parameter as value 2, which matches the two-part template chosen
            // for that type.
            SceneDesigner.SetActuatorValue(this.SelectedScene.Scene, function, 1, obj.Parameters.First().SelectedItem.Value);
            if (obj.Type == ChannelTypes.SceneValueType.BlindIndex1Shutter)
            {
                SceneDesigner.SetActuatorValue(this.SelectedScene.Scene, function, 2, obj.Parameters[1].SelectedItem.Value);
            }
            IsUserInteraction = false;
        }

        public void RefreshParams()
        {
            // Only load entries are rebuilt: each one is cleared and refilled from the current
            // scene, while device entries are left as they are.
            foreach (SceneParameters param in LoadsParameters)
            {
                param.Parameters.Clear();
                param.FillParams(SelectedScene, param.Member);
            }
        }
    }
}
