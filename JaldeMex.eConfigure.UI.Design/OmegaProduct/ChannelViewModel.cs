/*
 * Presents one channel of a device, built around an IFunction, for display, selection, filtering
 * and scene linking. The constructor copies the name, id, direction and visibility from the
 * function and derives scene linkability from its direction. It then fills Datapoints from the
 * parent device's load or from the function, and only after that subscribes to its own
 * PropertyChanged. From then on, each IsVisible change on a BusFunction-backed channel is written
 * back to the function and saved. Grid placement comes from Row and Col, which are read from the
 * function's channel, and X/Y positioning is refused.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.Products;
using System.Windows.Input;
using System.Windows;
using JaldeMex.Omega.UI.Design.Resources;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.UI.Design.OmegaProduct
{
    /// <summary>
    /// Cette classe représente un canal logique d'un device
    /// </summary>
    public class ChannelViewModel : SelectableItem, IComparable
    {

        #region Fields

        /// <summary>
        /// Not serialized to JSON. The setter raises a notice on every assignment, even when the
        /// same function is assigned again.
        /// </summary>
        [JsonIgnore]
        public IFunction Function
        {
            get { return functionParam; }
            set
            {
                functionParam = value;
                OnPropertyChanged("Function");
            }
        }

        private string name;
        private IFunction functionParam;

        /// <summary>
        /// The device relating to this device type.
        /// </summary>
        [JsonIgnore]
        ProductViewModel parentDevice;

        /// <summary>
        /// Created once in the constructor and afterwards only cleared and refilled, so bindings to
        /// Datapoints keep the same collection instance.
        /// </summary>
        readonly ObservableCollection<string> datapoints;

        #endregion //Fields


        #region Properties            


        [JsonIgnore]
        public ProductViewModel ParentDevice 
        {
            get { return this.parentDevice; }
            set { this.parentDevice = value; OnPropertyChanged("ParentDevice"); }
        }

        /// <summary>
        /// Null when the function is null or is not a BusFunction.
        /// </summary>
        public BusFunction BusFunction
        {
            get { return Function as BusFunction; }
        }
        public string Name
        {
            get { return name; }
            set
            {
                this.name = value;
                OnPropertyChanged("Name");
            }
        }

        public int Col
        {
            get
            {
                // Uses the same 1-based to 0-based conversion as Row, so a stored column 4 becomes
                // 3. No function or no stored value gives 0.
                if (Function == null || !Function.Channel.Col.HasValue)
                {
                    return 0;
                }
                return Function.Channel.Col.Value - 1;
            }
        }

        public int Row
        {
            get
            {
                if (Function == null || !Function.Channel.Row.HasValue)
                {
                    return 0;
                }
                return Function.Channel.Row.Value - 1;
            }
        }

        public int RowSpan
        {
            get { return 1; }
        }

        public int ColSpan
        {
            get { return 1; }
        }


        bool canShow;
        public bool CanShow
        {
            get
            {
                // Effective visibility needs both flags to be true: filtering sets canShow and the
                // user sets isVisible, and either one being false hides the channel.
                return this.canShow && this.isVisible;
            }
            set
            {
                if (this.canShow != value)
                {
                    this.canShow = value;
                    OnPropertyChanged("CanShow");
                }
            }
        }



        /// <summary>
        /// Visibility setting of the channel.
        /// For BusFunctions, any value is persisted to database on change.
        /// </summary>
        bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    OnPropertyChanged("IsVisible");
                    // CanShow is computed from isVisible, so its notice is raised here too so that
                    // bindings refresh.
                    OnPropertyChanged("CanShow");
                }
            }
        }


        public bool CanChangeVisibility
        {
            // True only when a function exists, its channel is not forced visible, and the parent
            // device has more than one channel. A device with a single channel therefore offers no
            // visibility switch.
            get { return (Function != null) && (!Function.Channel.ForceVisible && (ParentDevice.Channels.Count > 1)); }
        }

        private bool isCompatible;
        public bool IsCompatible
        {
            get
            {
                return this.isCompatible;
            }
            set
            {
                if (this.isCompatible != value)
                {
                    this.isCompatible = value;
                    OnPropertyChanged("IsCompatible");
                }
            }
        }

        private bool isSceneCompatible;
        public bool IsSceneCompatible
        {
            get
            {
                return this.isSceneCompatible;
            }
            set
            {
                if (this.isSceneCompatible != value)
                {
                    this.isSceneCompatible = value;
                    OnPropertyChanged("IsSceneCompatible");
                }
            }
        }

        private bool isInScene;
        public bool IsInScene
        {
            get
            {
                return this.isInScene;
            }
            set
            {
                if (this.isInScene != value)
                {
                    this.isInScene = value;
                    OnPropertyChanged("IsInScene");
                }
            }
        }

        private bool isInSelectedScene;
        public bool IsInSelectedScene
        {
            get { return isInSelectedScene; }
            set
            {
                if (isInSelectedScene != value)
                {
                    isInSelectedScene = value;
                    OnPropertyChanged("IsInSelectedScene");
                }
            }
        }


        private bool isInNewScene;
        public bool IsInNewScene
        {
            get { return isInNewScene; }
            set
            {
                // Unlike the other flags, this setter raises its notice even when the value is
                // unchanged.
                isInNewScene = value;
                OnPropertyChanged("IsInNewScene");
            }
        }



        private bool isLinkableAndSceneCompatible;
        public bool IsLinkableAndSceneCompatible
        {
            get
            {
                return this.isLinkableAndSceneCompatible;
            }
            set
            {
                if (this.isLinkableAndSceneCompatible != value)
                {
                    this.isLinkableAndSceneCompatible = value;
                    OnPropertyChanged("IsLinkableAndSceneCompatible");
                }
            }
        }

        public ObservableCollection<string> Datapoints { get { return datapoints; } }

        public int Id { get; private set; }

        public FunctionDirection EffectiveDirection { get; set; }

        /// <summary>
        /// True when the function has at least one link of a type other than Scene. Scene-only
        /// links, or no links at all, give false.
        /// </summary>
        public bool IsLinkedExcludingSceneLink()
        {
            return this.Function.GetLinks().Any(l => l.LinkType != LinkType.Scene);
        }

        public string BusinessCat { get; private set; }

        #endregion //Properties

        #region Constructors

        /// <summary>
        /// Constructeur 
        /// </summary>
        public ChannelViewModel(IFunction function, ProductViewModel device)
        {
            // The business category is computed before the null check on function.
            // LinkViewModel.FilterLink later matches it against the selected filters.
            this.BusinessCat = FunctionDesigner.GetBusinessCategory(function);

            this.Function = function;
            // canShow starts true, so CanShow then follows IsVisible alone.
            this.CanShow = true;

            if (function != null)
            {
                Name = function.Name;
                Id = function.Id;
                this.EffectiveDirection = function.Direction;

                // Only a BusFunction carries a stored visibility; other functions start visible.
                if (function is BusFunction)
                {
                    IsVisible = ((BusFunction)Function).IsVisible;
                }
                else
                {
                    IsVisible = true;
                }

                // Scene linkability depends on direction. Inputs never qualify, and outputs and
                // any other direction always do. Bidirectional functions qualify when their scene
                // type (read from the channel type for a BusFunction) or their scene value type
                // (for other functions) is not None.
                switch (function.Direction)
                {
                    case FunctionDirection.Bidirectional:
                        IsLinkableAndSceneCompatible = (function is BusFunction) ? (function.Channel.Type.SceneType != SceneType.None) : (SceneDesigner.GetSceneValueType(function) != SceneValueType.None);
                        break;

                    case FunctionDirection.Input:
                        IsLinkableAndSceneCompatible = false;
                        break;

                    case FunctionDirection.Output:
                        IsLinkableAndSceneCompatible = true;
                        break;

                    default:
                        IsLinkableAndSceneCompatible = true;
                        break;
                }
            }
            else
            {
                // Without a function, Name stays null, Id stays 0, EffectiveDirection keeps its
                // default and IsLinkableAndSceneCompatible stays false.
                this.IsVisible = true;
            }
            // Assigned to the field, so no ParentDevice notice is raised. It must come before
            // GetDatapoints, which reads it.
            this.parentDevice = device;
            datapoints = new ObservableCollection<string>();
            GetDatapoints();

            // Subscribed last so that the IsVisible assignments above do not trigger a save of the
            // function.
            this.PropertyChanged += new PropertyChangedEventHandler(ChannelViewModel_PropertyChanged);
        }

        void ChannelViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Writes the new visibility into the BusFunction and persists it; for other functions
            // the change stays in this view model.
            if ((e.PropertyName == "IsVisible") && (BusFunction != null))
            {
                ((BusFunction)Function).IsVisible = IsVisible;
                Function.Save();
            }
        }

        /// <summary>
        /// Récupère la liste des datapoints du device possédant le contrôle control
        /// </summary>
        public void GetDatapoints()
        {
            // Cleared first so that repeated calls replace the entries rather than append to them.
            // The parent device's load takes priority over the function, and with neither the list
            // stays empty. Entries are the main control abbreviations, ordered by datapoint Order.
            this.datapoints.Clear();
            List<string> controlstemp = new List<string>();
            if (parentDevice?.Load != null)
            {
                controlstemp = (parentDevice.Load.GetDatapoints()).OrderBy(d => d.Order).Select(d => d.MainCC.Abbrev).ToList();
            }
            else if(Function != null)
            {
                controlstemp = (Function.GetDatapoints()).OrderBy(d => d.Order).Select(d => d.MainCC.Abbrev).ToList();
            }
            foreach (string control in controlstemp)
            {
                    this.datapoints.Add(control);
            }

        }

        protected override void OnXYChanged()
        {
            // Throws on every call, so a channel cannot be placed through X or Y.
            throw new InvalidOperationException("Using the X and/or Y properties on a ChannelViewModel instance is forbidden.");
        }

        #endregion Constructors       


       
        #region DisplayConnectionCodesCommand

        /// <summary>
        /// Display the connection code of a function
        /// </summary>
        ICommand displayConnectionCodesCommand;
        public ICommand DisplayConnectionCodesCommand
        {
            get
            {
                // Created lazily on first read and reused afterwards.
                if (displayConnectionCodesCommand == null)
                {
                    displayConnectionCodesCommand = new DelegateCommand(DisplayConnectionCodesExecute);
                }
                return displayConnectionCodesCommand;
            }
        }

        private void DisplayConnectionCodesExecute()
        {
            // Shows the connection codes of this channel's function in a modal dialog over the
            // main window.
            var connectionCodesView = new ConnectionCodesView(functionParam);
            var window = new ModalDialogWindow(Application.Current.MainWindow, connectionCodesView, true, Resources_Design.txtModalConnectionCodeTitle);
            window.ShowDialog(false);
        }

        #endregion DisplayConnectionCodesCommand

        public int CompareTo(object obj)
        {
            var other = (ChannelViewModel)obj;
            // Orders channels by the Order of their BusFunction's channel.
            return BusFunction.Channel.Order.CompareTo(other.BusFunction.Channel.Order); 
        }
    }
}
