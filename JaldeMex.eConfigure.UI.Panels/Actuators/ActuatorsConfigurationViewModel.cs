/*
 * Drives the screen where electrical panels are set up for an installation: it holds the panel
 * list, the selected floor and panel, a catalog of loads not yet placed and a catalog of
 * actuators, and it exposes commands that create, delete, reset and fill panels. Loads move
 * between the loads catalog, a panel's LoadsToConnect list and actuator channels; most moves also
 * call SetPanel on the load, and channel moves create or delete panel connectors through
 * PanelDesigner. Automatic filling hands a panel's pending loads to a PanelBuilder, then rebuilds
 * panel views from the core model with UpdatePanelFromCore and returns leftover loads to the
 * catalog. The IDataErrorInfo indexer records validation errors in a shared dictionary, and the
 * start command is enabled only while that dictionary is empty.
 */
using NLog;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.UI.Panels.ActuatorCatalog;
using JaldeMex.Omega.UI.Panels.ActuatorModal;
using JaldeMex.Omega.UI.Panels.Domains;
using JaldeMex.Omega.UI.Panels.Resources;
using Panel = JaldeMex.Omega.UI.Panels.Domains.Panel;

namespace JaldeMex.Omega.UI.Panels.Actuators
{
	/// <summary>
	/// View model for the panel configuration step; bindings on LetMeDoIt, TakeFullControl and
	/// NbOfPanelsToCreate trigger validation through the IDataErrorInfo indexer below.
	/// </summary>
	public class ActuatorsConfigurationViewModel : NotifyPropertyChangedBase, IDataErrorInfo
	{

		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		#region Fields

		/// <summary>
		/// Source of the power devices counted for LoadsNb and of the first building that bus
		/// devices are moved to when panels are removed; when it is null, no loads catalog is
		/// created.
		/// </summary>
		private Installation installation;
		/// <summary>
		/// Domain under which new panel domains are created and from which they are deleted; also
		/// the scope for collecting loads in the one-panel-for-building mode.
		/// </summary>
		private readonly Domain defaultBuilding;

		private bool isActuatorsLoading;
		private OmegaFloor selectedFloor;
		private LoadsCatalogViewModel loadsCatalog;
		private Panel selectedPanel;
		/// <summary>
		/// Mode flags backing the public properties below; onePanelPerFloor and onePanelForBuilding
		/// accept changes only while letMeDoIt is true.
		/// </summary>
		private bool letMeDoIt { get; set; }
		private bool takeFullControl { get; set; }
		private bool onePanelPerFloor { get; set; }
		private bool onePanelForBuilding { get; set; }
		private Visibility catalogVisibility;
		private Visibility semiAutoZoneVisibility;

		private int nbOfPanelsToCreate;
		private int loadsNb;

		/// <summary>
		/// Spare count applied to every power device type when the panel builder runs; set once
		/// from the constructor argument.
		/// </summary>
		private readonly int preferencesSpares = 0;

		private ICommand addPanel;
		private ICommand deletePanel;
		private ICommand resetPanel;
		private ICommand resetAllPanels;
		private ICommand semiAutomaticAddActuators;
		private ICommand addActuator;
		private ICommand semiAutomaticChangeVisibility;
		private ICommand deleteActuator;
		private ICommand deleteLoadOnChannel;
		private ICommand startConf;
		private bool actuatorsExpanded;
		private ICommand actuatorsExpandCommand;
		private ICommand actuatorsNameSortCommand;
		private ICommand actuatorsTypeSortCommand;
		private string filterType;

		#endregion Fields

		#region Properties

		public ActuatorCatalogViewModel ActuatorCatalogVM { get; }

		public bool IsActuatorsLoading
		{
			get => isActuatorsLoading;
			set
			{
				isActuatorsLoading = value;
				OnPropertyChanged(nameof(IsActuatorsLoading));
			}
		}

		public IList<OmegaFloor> Floors { get; }

		public OmegaFloor SelectedFloor
		{
			get => selectedFloor;
			set
			{
				selectedFloor = value;
				// The loads catalog does not exist yet when the constructor selects the first
				// floor, so this guard covers that first assignment.
				if (loadsCatalog != null)
				{
					loadsCatalog.SelectedFloor = SelectedFloor;
				}
				OnPropertyChanged(nameof(SelectedFloor));
			}
		}
		public LoadsCatalogViewModel LoadsCatalog
		{
			get => loadsCatalog;
			set
			{
				loadsCatalog = value;
				OnPropertyChanged(nameof(LoadsCatalog));
			}
		}
		public ObservableCollection<Panel> Panels { get; }
		public Panel SelectedPanel
		{
			get => selectedPanel;
			set
			{
				selectedPanel = value;
				OnPropertyChanged(nameof(SelectedPanel));
			}
		}
		/// <summary>
		/// Validation errors keyed by property name; StartConf can execute and IsValid returns true
		/// only while it is empty.
		/// </summary>
		private readonly Dictionary<string, string> messages = new Dictionary<string, string>();

		public Visibility CatalogVisibility
		{
			get => catalogVisibility;
			set
			{
				catalogVisibility = value;
				OnPropertyChanged(nameof(CatalogVisibility));
			}
		}

		public Visibility SemiAutoZoneVisibility
		{
			get => semiAutoZoneVisibility;
			set
			{
				semiAutoZoneVisibility = value;
				OnPropertyChanged(nameof(SemiAutoZoneVisibility));
			}
		}

		public bool LetMeDoIt
		{
			get => letMeDoIt;
			set
			{
				letMeDoIt = value;
				// Runs after letMeDoIt is set, so the OnePanelPerFloor guard accepts the value and
				// guided mode starts with one panel per floor.
				if (value)
				{
					OnePanelPerFloor = true;
				}
				OnPropertyChanged(nameof(LetMeDoIt));
			}
		}
		public bool TakeFullControl
		{
			get => takeFullControl;
			set
			{
				// These clears take effect only while letMeDoIt is still true, because both
				// setters ignore values otherwise.
				if (value)
				{
					OnePanelPerFloor = false;
					OnePanelForBuilding = false;
				}
				takeFullControl = value;
				OnPropertyChanged(nameof(TakeFullControl));
			}
		}

		public bool OnePanelPerFloor
		{
			get => onePanelPerFloor;
			set
			{
				// Outside guided mode the value is dropped, so the flag keeps its last state and
				// no change notification is raised.
				if (letMeDoIt)
				{
					onePanelPerFloor = value;
					OnPropertyChanged(nameof(OnePanelPerFloor));
				}
			}
		}
		public bool OnePanelForBuilding
		{
			get => onePanelForBuilding;
			set
			{
				if (letMeDoIt)
				{
					onePanelForBuilding = value;
					OnPropertyChanged(nameof(OnePanelForBuilding));
				}
			}
		}

		public int NbOfPanelsToCreate
		{
			get => nbOfPanelsToCreate;
			set
			{
				nbOfPanelsToCreate = value;
				OnPropertyChanged(nameof(NbOfPanelsToCreate));
			}
		}

		public int LoadsNb
		{
			get => loadsNb;
			set
			{
				loadsNb = value;
				OnPropertyChanged(nameof(LoadsNb));
			}
		}

		/// <summary>
		/// Commands are created on first read and cached; AddPanel is disabled once there are 20
		/// panels, and DeletePanel needs a selected panel.
		/// </summary>
		public ICommand AddPanel => addPanel ?? (addPanel = new DelegateCommand(AddPanelExecute, AddPanelCanExecute));
		public ICommand DeletePanel => deletePanel ?? (deletePanel = new DelegateCommand(DeletePanelExecute, deletePanelCanExecute));
		public ICommand ResetPanel => resetPanel ?? (resetPanel = new DelegateCommand(ResetPanelExecute));
		public ICommand ResetAllPanels => resetAllPanels ?? (resetAllPanels = new DelegateCommand(ResetAllPanelsExecute));
		public ICommand SemiAutomaticAddActuators => semiAutomaticAddActuators ?? (semiAutomaticAddActuators = new DelegateCommand(SemiAutomaticAddActuatorsExecute));

		public ICommand AddActuator => addActuator ?? (addActuator = new DelegateCommand(AddActuatorExecute));

		public ICommand SemiAutomaticChangeVisibility => semiAutomaticChangeVisibility ?? (semiAutomaticChangeVisibility = new DelegateCommand(SemiAutomaticChangeVisibilityExecute));

		public ICommand DeleteActuator => deleteActuator ?? (deleteActuator = new DelegateCommand<ActuatorViewModel>(DeleteActuatorExecute, DeleteActuatorCanExecute));

		public ICommand DeleteLoadOnChannel => deleteLoadOnChannel ?? (deleteLoadOnChannel = new DelegateCommand<ChannelContainer>(DeleteLoadOnChannelExecute));
		/// <summary>
		/// StartConf stays disabled while any validation message recorded by the indexer remains.
		/// </summary>
		public ICommand StartConf => startConf ?? (startConf = new DelegateCommand(StartConfExecute, StartConfCanExecute));
		private bool StartConfCanExecute() => !messages.Any();
		public ICommand ActuatorsExpandCommand => actuatorsExpandCommand ?? (actuatorsExpandCommand = new DelegateCommand<bool>(ActuatorsExpandExecute));
		public ICommand ActuatorsNameSortCommand => actuatorsNameSortCommand ?? (actuatorsNameSortCommand = new DelegateCommand<bool>(ActuatorsNameSortedExecute));
		public ICommand ActuatorsTypeSortCommand => actuatorsTypeSortCommand ?? (actuatorsTypeSortCommand = new DelegateCommand<bool>(ActuatorsTypeSortedExecute));
		public bool ActuatorsExpanded
		{
			get => actuatorsExpanded;
			set
			{
				actuatorsExpanded = !value;
				OnPropertyChanged(nameof(ActuatorsExpanded));
			}
		}

		public string FilterType
		{
			get => filterType;
			set
			{
				filterType = value;
				OnPropertyChanged(nameof(FilterType));
			}
		}
		public ICommand EditScene { get; }
		public ICommand DeleteScene { get; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// installationPanels may be null and is then replaced by an empty collection;
		/// preferenceSpares feeds the builder's spare counts.
		/// </summary>
		public ActuatorsConfigurationViewModel(Installation installation, Domain defaultBuilding, IList<OmegaFloor> floors, ObservableCollection<Panel> installationPanels, int preferenceSpares)
		{
			this.defaultBuilding = defaultBuilding;
			this.installation = installation;

			IsActuatorsLoading = true;

			Floors = floors;
			// With no floors, SelectedFloor is null and panels created later get no floor.
			SelectedFloor = Floors.Count > 0 ? Floors.First() : null;
			ActuatorCatalogVM = new ActuatorCatalogViewModel(installation);
			Panels = installationPanels ?? new ObservableCollection<Panel>();
			if (Panels.Any())
			{
				SelectedPanel = Panels.First();
			}

			foreach (Panel panel in Panels)
			{
				// Weak subscriptions let the collections raise events without keeping this view
				// model alive; each panel present now triggers a BOM recount when its actuator
				// list changes.
				WeakEventManager<ObservableCollection<ActuatorViewModel>, NotifyCollectionChangedEventArgs>.AddHandler(panel.Actuators, nameof(panel.Actuators.CollectionChanged), Actuators_CollectionChanged);
			}

			preferencesSpares = preferenceSpares;
			WeakEventManager<ObservableCollection<Panel>, NotifyCollectionChangedEventArgs>.AddHandler(Panels, nameof(Panels.CollectionChanged), Panels_CollectionChanged);

			if (installation != null)
			{
				// Scenes are applied to the installation before the loads catalog is built from
				// it.
				SceneDesigner.ApplyScenes(installation);
				LoadsCatalog = new LoadsCatalogViewModel(installation, SelectedFloor);
				WeakEventManager<ObservableCollection<CatalogProductViewModel>, NotifyCollectionChangedEventArgs>.AddHandler(LoadsCatalog.Products, nameof(LoadsCatalog.Products.CollectionChanged), LoadsCollectionChanged);
			}

			SemiAutoZoneVisibility = Visibility.Collapsed;
			ChooseCatalogVisibility();
			// Starting in guided mode leaves the indexer's range check inactive, since that check
			// applies only when TakeFullControl is on and LetMeDoIt is off.
			LetMeDoIt = true;
			NbOfPanelsToCreate = 1;
			// UpdatePanels is queued on the current dispatcher at Loaded priority rather than
			// called here, so it runs after construction returns and the queue reaches that
			// priority.
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(UpdatePanels));
		}

		#endregion Constructors

		/// <summary>
		/// Any add, remove or reset in a subscribed panel's actuator list asks listeners to recount
		/// bill-of-materials devices.
		/// </summary>
		private void Actuators_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			EventAggregator.Instance.Publish(new UpdateBomDevicesCountEventMessage());
		}

		/// <summary>
		/// Releases loads still waiting in the panel's LoadsToConnect after a composition and
		/// rebuilds the catalog so they appear there again. The returned flag is passed back in for
		/// the next panel, so with three panels holding leftovers the user sees one dialog, not
		/// three.
		/// </summary>
		private bool ManageUnconnectedLoadsInSemiAutomaticDropZone(Panel panel, bool isUserAlreadyWarned = false)
		{
			bool userAlreadyWarned = isUserAlreadyWarned;
			if (panel.LoadsToConnect.Count > 0)
			{
				if (!userAlreadyWarned)
				{
					ModalDialogWindow.ShowModalDialog(
						Application.Current.MainWindow,
						Resources_Panel.txtSemiAutomaticFailure,
						true,
						Resources_Panel.titleSemiAutomaticFailure,
						DialogButtons.OK);
					userAlreadyWarned = true;
				}

				foreach (LoadsProductViewModel cantConnected in panel.LoadsToConnect)
				{
					// A null panel is what LoadsCollectionChanged treats as an unplaced load when
					// it computes LoadsNb.
					cantConnected.Load.SetPanel(null);
				}
				panel.LoadsToConnect.Clear();
				LoadsCatalog.InitializeProducts();
			}
			return userAlreadyWarned;
		}

		/// <summary>
		/// Rebuilds each panel's actuators from the core model, turns its pending loads back into
		/// unplaced loads, rebuilds the loads catalog once for all panels, then ends the loading
		/// state and sets the expand flag for the selected panel, all under a wait cursor.
		/// </summary>
		public void UpdatePanels()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			foreach (Panel panel in Panels)
			{
				// Cleared first so the panel holds only what UpdatePanelFromCore adds.
				panel.Actuators.Clear();
				panel.UpdatePanelFromCore();
				foreach (LoadsProductViewModel cantConnected in panel.LoadsToConnect)
				{
					cantConnected.Load.SetPanel(null);
				}
				panel.LoadsToConnect.Clear();
			}

			LoadsCatalog.InitializeProducts();
			IsActuatorsLoading = false;

			Mouse.OverrideCursor = null;

			ActuatorsExpandInitState();
		}

		/// <summary>
		/// Same release as in UpdatePanels, limited to one panel and leaving its actuators alone.
		/// </summary>
		public void UpdatePanelLoads(Panel panel)
		{
			foreach (LoadsProductViewModel cantConnected in panel.LoadsToConnect)
			{
				cantConnected.Load.SetPanel(null);
			}
			panel.LoadsToConnect.Clear();
			LoadsCatalog.InitializeProducts();
		}

		/// <summary>
		/// Recounts power devices whose Panel is null each time the catalog's product list changes;
		/// for example, 12 power devices with 9 attached to panels gives LoadsNb 3. The header text
		/// is refreshed in the same pass.
		/// </summary>
		private void LoadsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			LoadsNb = installation
				.GetDevices(DeviceType.PowerDevice)
				.Count(d=>((PowerDevice)d).Panel == null
				);
			GetFilterType();
		}

		/// <summary>
		/// Header text from active filters: exactly one filter shows its label, two or more show
		/// the generic filtered text, none shows the plain loads text.
		/// </summary>
		private void GetFilterType()
		{
			if (LoadsCatalog.ActivatedFilters.Count == 1)
			{
				FilterType = LoadsCatalog.ActivatedFilters.First().Label;
			}
			else if(LoadsCatalog.ActivatedFilters.Count > 1 )
			{
				FilterType = Resources_Panel.txtFiltered;
			}
			else if (!LoadsCatalog.ActivatedFilters.Any())
			{
				FilterType = Resources_Panel.txtLoads;
			}
		}

		/// <summary>
		/// Numbers continue from the highest existing number when a panel is selected: panels
		/// numbered 1, 2 and 5 give 6. With no panels, or with none selected, the new panel gets 1.
		/// The panel gets a domain under defaultBuilding named after its PanelName, fires
		/// Panels_CollectionChanged when added, and becomes the selection that later load and
		/// builder calls act on.
		/// </summary>
		private void AddPanelExecute()
		{
			int lastPanelNb;

			if (Panels != null && Panels.Any())
			{
				lastPanelNb = Panels.Max(p => p.Number);
			}
			else
			{
				lastPanelNb = 0;
			}

			Panel panelVM;
			if (Panels != null && Panels.Any() && SelectedPanel != null)
			{
				panelVM = new Panel(selectedFloor, lastPanelNb + 1);
			}
			else
			{
				panelVM = new Panel(selectedFloor, 1);
			}
			panelVM.DomainPanel = DomainDesigner.CreatePanel(defaultBuilding, panelVM.PanelName);
			Panels.Add(panelVM);
			SelectedPanel = panelVM;
		}
		private bool AddPanelCanExecute()
		{
			// Caps the list at 20 panels, the same upper bound the indexer enforces on
			// NbOfPanelsToCreate.
			return Panels.Count < 20;
		}

		private bool deletePanelCanExecute()
		{
			return Panels.Any() && selectedPanel != null;
		}

		/// <summary>
		/// After confirmation, moves the selected panel's TP bus devices out, deletes its domain,
		/// returns its pending loads and channel loads to the catalog, removes it from Panels and
		/// renumbers the rest.
		/// </summary>
		private void DeletePanelExecute()
		{
			if (!Panels.Any())
			{
				return;
			}
			if (ModalDialogWindow.ShowModalDialog(
					Application.Current.MainWindow,
					Resources_Panel.txtDeletePanel,
					true,
					Resources_Panel.titleDeletePanel,
					DialogButtons.YesCancel) != DialogButtonResult.Yes)
			{
				return;
			}

			// each bus device once, the couplers last
			foreach (var busDevice in SelectedPanel.DomainPanel.GetBusDevices(BusType.TP)
				.OrderBy(d => BusDeviceDesigner.IsLineCoupler(d) || BusDeviceDesigner.IsIpCoupler(d)))
			{
				// OrderBy on a bool key puts false first and keeps the original order within each
				// group, which is how couplers end up after the other devices.
				DomainDesigner.MoveDevice(installation.GetBuildings().First(), busDevice);
			}
			DomainDesigner.DeleteChild(defaultBuilding, SelectedPanel.DomainPanel);
			// Pending loads without a load model are skipped rather than added to the catalog.
			foreach (var device in selectedPanel.LoadsToConnect)
			{
				if (device == null || device.LoadModel == null)
				{
					continue;
				}
				AddDevicetoCatalog(device);
			}
			foreach (var actuator in selectedPanel.Actuators)
			{
				foreach (var channel in actuator.ChannelList)
				{
					if (channel == null || channel.LoadAdded == null)
					{
						continue;
					}
					AddDevicetoCatalog(channel.LoadAdded);
					// RemoveDeviceFromChannel acts on SelectedPanel.DomainPanel, which is still
					// the panel being deleted because Panels.Remove comes after this loop.
					RemoveDeviceFromChannel(channel);
				}
			}
			Panels.Remove(selectedPanel);
			string panelTile = Resources_Panel.txtSwitchboard + " ";
			// Renumbers panels in list order so each is one more than the previous one: after
			// deleting panel 2 from 1, 2, 3, 4, the numbers 1, 3, 4 become 1, 2, 3. Only names
			// containing the switchboard title plus a space are rewritten to match; custom names
			// keep their text.
			for(int i= 1; i < Panels.Count; i++)
			{
				Panel panel0 = Panels[0];
				Panel panel = Panels[i];
				if (panel0.PanelName.Contains(panelTile)) {
					panel0.Number = 1;
					panel0.PanelName = panelTile + "1";
				}
				panel.Number = (Panels[i - 1].Number + 1);
				if (panel.PanelName.Contains(panelTile) == true)
				{
					panel.PanelName = panelTile + panel.Number;
				}	
			}
			if (Panels.Any())
			{
				// Selects the lowest-numbered remaining panel.
				int firstPanelNb = Panels.Min(pan => pan.Number);
				SelectedPanel = Panels.FirstOrDefault(pan => pan.Number == firstPanelNb);
			}
		}

		/// <summary>
		/// Tears down every panel domain the same way as a single delete, moving bus devices out
		/// first, then returns to the first floor and empties Panels.
		/// </summary>
		private void ResetAllPanelsExecute()
		{
			if (ModalDialogWindow.ShowModalDialog(
					Application.Current.MainWindow,
					Resources_Panel.txtResetAllPanels,
					true,
					Resources_Panel.titleResetAllPanels,
					DialogButtons.YesCancel) != DialogButtonResult.Yes)
			{
				return;
			}
			{
				foreach (var panel in Panels)
				{
					// each bus device once, the couplers last
					foreach (var busDevice in panel.DomainPanel.GetBusDevices(BusType.TP)
						.OrderBy(d => BusDeviceDesigner.IsLineCoupler(d) || BusDeviceDesigner.IsIpCoupler(d)))
					{
						DomainDesigner.MoveDevice(installation.GetBuildings().First(), busDevice);
					}
					DomainDesigner.DeleteChild(defaultBuilding, panel.DomainPanel);
				}
				// Floors.First() throws when the floor list is empty.
				SelectedFloor = Floors.First();
				Panels.Clear();
			}
		}

		/// <summary>
		/// Deletes only the panel domain; the panel view model stays in Panels.
		/// </summary>
		private void ResetPanelExecute()
		{
			DomainDesigner.DeleteChild(defaultBuilding, selectedPanel.DomainPanel);
		}

		/// <summary>
		/// Positions the actuator picker from the main window size: for a 1600 by 900 window, X is
		/// 800 and Y is 787.5. The chosen device model becomes a new actuator on the selected
		/// panel's domain and is added to that panel's list.
		/// </summary>
		private void AddActuatorExecute()
		{
			var mainWindowPixelsX = Application.Current.MainWindow.ActualWidth - (Application.Current.MainWindow.ActualWidth / 2);
			var mainWindowPixelsY = Application.Current.MainWindow.ActualHeight - (Application.Current.MainWindow.ActualHeight / 8);
			ModalDialogWindowActuator modalDialogWindow = new ModalDialogWindowActuator(
				Application.Current.MainWindow,
				ActuatorCatalogVM,
				mainWindowPixelsX,
				mainWindowPixelsY);

			var confirmAdd = modalDialogWindow.ShowModalDialog();

			if (confirmAdd != true && modalDialogWindow.SelectedActuator != null)
			{
				ActuatorViewModel actuatorAdded = new ActuatorViewModel(
					SelectedPanel.DomainPanel,
					modalDialogWindow.SelectedActuator.DeviceModel,
					SelectedPanel);
				selectedPanel.Actuators.Add(actuatorAdded);
				modalDialogWindow.close();
			}
		}

		/// <summary>
		/// Any state other than Collapsed, including Hidden, switches to Collapsed.
		/// </summary>
		private void SemiAutomaticChangeVisibilityExecute()
		{
			if (SemiAutoZoneVisibility != Visibility.Collapsed)
			{
				SemiAutoZoneVisibility = Visibility.Collapsed;
			}
			else
			{
				SemiAutoZoneVisibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Runs the builder synchronously on the calling thread with no cancellation, then names
		/// each device it created.
		/// </summary>
		private static void SemiAutomaticTaskProcess(PanelBuilder builder, List<PowerDevice> loadsToConnect, PanelCompositionProgress progress)
		{
			builder.Compose(loadsToConnect,CancellationToken.None, progress);
			foreach (var device in builder.CreatedDevices)
			{
				ActuatorViewModel.ComputeActuatorName(device);
			}
		}
		/// <summary>
		/// Builds preferences with one spare count per PowerDeviceType name, all equal to
		/// preferencesSpares, plus one manufacturer preference when the catalog localization is US.
		/// The selected panel's pending loads go to the builder as their underlying power devices.
		/// </summary>
		private void AddSemiAutomaticActuatorsForSelectedPanel()
		{
			var builderPreferences = new PanelBuilderPreferences();
			if (CountryCatalog.Instance.CatalogLocalization == CountryCode.US)
			{
				builderPreferences.Manufacturers.Add("Feller");
			}
			foreach (PowerDeviceType powerDType in Enum.GetValues(typeof(PowerDeviceType)))
			{
				string type = Enum.GetName(typeof(PowerDeviceType), powerDType);
				builderPreferences.Spares[type] = preferencesSpares;
			}

			var builder = new PanelBuilder(SelectedPanel.DomainPanel, builderPreferences);
			var progress = new PanelCompositionProgress();
			List<PowerDevice> loadsToConnect = SelectedPanel.LoadsToConnect.Select(l => l.Load).ToList();

			SemiAutomaticTaskProcess(builder, loadsToConnect, progress);
		}

		/// <summary>
		/// Composes the selected panel, then rebuilds every panel from the core model; leftovers
		/// are released with one shared warning and the drop zone closes.
		/// </summary>
		private void SemiAutomaticAddActuatorsExecute()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			AddSemiAutomaticActuatorsForSelectedPanel();
			SelectedPanel.LoadsToConnect.Clear();
			bool userAlreadyWarned = false;
			foreach (Panel panel in Panels)
			{
				panel.Actuators.Clear();
				panel.LoadsToConnect.Clear();
				panel.UpdatePanelFromCore();
				userAlreadyWarned = ManageUnconnectedLoadsInSemiAutomaticDropZone(panel, userAlreadyWarned);
			}
			SemiAutoZoneVisibility = Visibility.Collapsed;
			Mouse.OverrideCursor = null;
		}

		/// <summary>
		/// Channel loads go back to the catalog and lose their connectors before the actuator
		/// device is deleted from the panel domain and its view model removed.
		/// </summary>
		private void DeleteActuatorExecute(ActuatorViewModel actuator)
		{
			if (actuator == null || SelectedPanel == null || SelectedPanel.DomainPanel == null)
			{
				return;
			}

			if (ModalDialogWindow.ShowModalDialog(
					Application.Current.MainWindow,
					Resources_Panel.txtDeleteActuator,
					true,
					Resources_Panel.titleDeleteActuator,
					DialogButtons.YesCancel) != DialogButtonResult.Yes)
			{
				return;
			}
			foreach (var channel in actuator.ChannelList)
			{
				if (channel == null || channel.LoadAdded == null)
				{
					continue;
				}
				AddDevicetoCatalog(channel.LoadAdded);
				RemoveDeviceFromChannel(channel);
			}
			DomainDesigner.DeleteDevice(SelectedPanel.DomainPanel, actuator.Actuator, true);
			SelectedPanel.Actuators.Remove(actuator);
		}

		private bool DeleteActuatorCanExecute(ActuatorViewModel actuator)
		{
			// The command is disabled for actuators that are not in the selected panel's list.
			return actuator != null && SelectedPanel?.DomainPanel != null && SelectedPanel.Actuators != null && SelectedPanel.Actuators.Contains(actuator);
		}

		private void DeleteLoadOnChannelExecute(ChannelContainer channel)
		{
			if (channel?.LoadAdded == null)
			{
				return;
			}
			AddDevicetoCatalog(channel.LoadAdded);
			RemoveDeviceFromChannel(channel);
		}

		/// <summary>
		/// Guided mode opens the drop zone and builds either one panel per floor or one for the
		/// building; with neither option set it creates nothing. Manual mode adds
		/// NbOfPanelsToCreate panels. The catalog is shown in every case.
		/// </summary>
		private void StartConfExecute()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			if (LetMeDoIt)
			{
				SemiAutoZoneVisibility = Visibility.Visible;

				if (OnePanelPerFloor)
				{
					OnePanelPerFloorConfig();
				}
				else if (OnePanelForBuilding)
				{
					OnePanelForBuildingConfig();
				}
			}
			else
			{
				ManualPanelAddition();

			}
			CatalogVisibility = Visibility.Visible;

			Mouse.OverrideCursor = null;
		}


		/// <summary>
		/// Each AddPanelExecute call selects the new panel, so numbers follow on: starting with no
		/// panels, NbOfPanelsToCreate 3 gives panels 1, 2 and 3.
		/// </summary>
		private void ManualPanelAddition()
		{
			for (int i = 0; i < NbOfPanelsToCreate; i++)
			{
				AddPanelExecute();
			}
			if (Panels != null && Panels.Any())
			{
				SelectedPanel = Panels.First();
			}
		}

		/// <summary>
		/// For each floor, a panel is added and becomes SelectedPanel, every load in that floor's
		/// domain is attached to it and taken out of the catalog, and actuators are composed.
		/// Panels that existed before the run are rebuilt in the refresh loop as well.
		/// </summary>
		private void OnePanelPerFloorConfig()
		{
			foreach (OmegaFloor floor in Floors)
			{
				AddPanelExecute();
				List<LoadsProductViewModel> loadsToAdd = new List<LoadsProductViewModel>();
				LoadsCatalogViewModel.GetAllLoadsInDomain(loadsToAdd, floor.Floor);
				foreach (LoadsProductViewModel load in loadsToAdd)
				{
					AddLoadToLoadList(load);
					RemoveDeviceFromCatalog(load);
				}
				AddSemiAutomaticActuatorsForSelectedPanel();
			}
			var userAlreadyWarned = false;
			foreach (Panel panel in Panels)
			{
				panel.Actuators.Clear();
				panel.LoadsToConnect.Clear();
				panel.UpdatePanelFromCore();
				userAlreadyWarned = ManageUnconnectedLoadsInSemiAutomaticDropZone(panel, userAlreadyWarned);
			}

			if (Panels != null && Panels.Any())
			{
				SelectedPanel = Panels.First();
			}
			SemiAutoZoneVisibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Same flow as the per-floor mode, with a single panel collecting all loads in
		/// defaultBuilding and leftovers handled for that panel alone.
		/// </summary>
		private void OnePanelForBuildingConfig()
		{
			AddPanelExecute();
			List<LoadsProductViewModel> loadsToAdd = new List<LoadsProductViewModel>();
			LoadsCatalogViewModel.GetAllLoadsInDomain(loadsToAdd, defaultBuilding);
			foreach (LoadsProductViewModel load in loadsToAdd)
			{
				AddLoadToLoadList(load);
				RemoveDeviceFromCatalog(load);
			}
			AddSemiAutomaticActuatorsForSelectedPanel();
			SelectedPanel.Actuators.Clear();
			SelectedPanel.LoadsToConnect.Clear();
			SelectedPanel.UpdatePanelFromCore();
			ManageUnconnectedLoadsInSemiAutomaticDropZone(SelectedPanel, false);
			SemiAutoZoneVisibility = Visibility.Collapsed;
		}

		public void ActuatorsExpandStateUpdate(bool expanded)
		{
			if (expanded)
			{
				ActuatorsExpanded = true;
			}
			else
			{
				// When collapsing, the flag stays true while any actuator still shows details.
				ActuatorsExpanded = SelectedPanel.Actuators.Any(a => a.ShowDetails);
			}
		}
		/// <summary>
		/// Applies the state to every actuator of the selected panel.
		/// </summary>
		private void ActuatorsExpandExecute(bool state)
		{
			foreach (ActuatorViewModel actuator in SelectedPanel.Actuators)
			{
				actuator.ShowDetails = state;
			}
		}

		/// <summary>
		/// A missing or empty panel counts as expanded; otherwise the flag follows whether any
		/// actuator shows details.
		/// </summary>
		public void ActuatorsExpandInitState()
		{
			if (SelectedPanel == null || SelectedPanel?.Actuators.Count == 0)
			{
				ActuatorsExpanded = true;
			}
			else
			{
				ActuatorsExpanded = SelectedPanel.Actuators.Any(a => a.ShowDetails);
			}
		}

		private void ActuatorsNameSortedExecute(bool alpha)
		{
			InternalActuatorsSort(alpha, "ActuatorName");
		}

		private void ActuatorsTypeSortedExecute(bool alpha)
		{
			InternalActuatorsSort(alpha, "ActuatorModel");
		}

		/// <summary>
		/// Natural sort gives ascending order such as A1, A2, A10; for descending, each item is
		/// inserted at the front, giving A10, A2, A1. The panel's Actuators property is replaced
		/// with a new collection instead of being reordered in place.
		/// </summary>
		private void InternalActuatorsSort(bool alpha, string property)
		{
			List<object> naturalSortedList = ComparerHelper.NaturalSort(SelectedPanel.Actuators, property);
			ObservableCollection<ActuatorViewModel> newCollection = new ObservableCollection<ActuatorViewModel>();
			if (alpha)
			{
				naturalSortedList.ForEach(o => newCollection.Add((ActuatorViewModel)o));
			}
			else
			{
				naturalSortedList.ForEach(o => newCollection.Insert(0, (ActuatorViewModel)o));
			}
			SelectedPanel.Actuators = newCollection;
		}

		private void DroppedLoadsCatalogVM_OnCatalogItemAdded(LoadsProductViewModel addedDevice)
		{
			addedDevice.Load.SetPanel(null);
		}
		/// <summary>
		/// Adding or removing panels re-evaluates catalog visibility and publishes a BOM recount.
		/// </summary>
		private void Panels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			ChooseCatalogVisibility();
			EventAggregator.Instance.Publish(new UpdateBomDevicesCountEventMessage());
		}
		private void ChooseCatalogVisibility()
		{
			if (Panels != null && Panels.Any())
			{
				CatalogVisibility = Visibility.Visible;
			}
			else
			{
				CatalogVisibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Duplicates are ignored; a new entry is attached to the selected panel's domain as it
		/// enters the list.
		/// </summary>
		public void AddLoadToLoadList(LoadsProductViewModel Device)
		{
			if (!SelectedPanel.LoadsToConnect.Contains(Device))
			{
				SelectedPanel.LoadsToConnect.Add(Device);
				Device.Load.SetPanel(SelectedPanel.DomainPanel);
			}
		}

		/// <summary>
		/// Deletes the first panel connector of the channel's function from the selected panel's
		/// domain, then empties the channel; the load's own panel is left as is, and callers that
		/// return it to the catalog call AddDevicetoCatalog separately.
		/// </summary>
		internal void RemoveDeviceFromChannel(ChannelContainer channelClicked)
		{
			Domain panel = SelectedPanel.DomainPanel;
			if (channelClicked != null)
			{
				if (channelClicked.Function != null)
				{
					PanelConnector panelconnector = channelClicked.Function.GetPanelConnectors().FirstOrDefault();
					if (panelconnector != null)
					{
						PanelDesigner.DeletePanelConnector(panel, panelconnector);
					}
				}
				channelClicked.LoadAdded = null;
			}
		}
		internal void RemoveDeviceFromCatalog(LoadsProductViewModel device)
		{
			LoadsCatalog.RemoveDeviceFromCatalog(device);
		}
			   
		/// <summary>
		/// Acts only on loads in the selected panel's pending list, detaching each from the panel.
		/// </summary>
		internal void RemoveDeviceFromSemiAutoPanel(LoadsProductViewModel device)
		{
			if (SelectedPanel != null && SelectedPanel.LoadsToConnect != null && SelectedPanel.LoadsToConnect.Contains(device))
			{
				SelectedPanel.LoadsToConnect.Remove(device);
				device.Load.SetPanel(null);
			}
		}
		/// <summary>
		/// Detaches the load from any panel before adding it back to the loads catalog.
		/// </summary>
		internal void AddDevicetoCatalog(LoadsProductViewModel device)
		{
			device.Load.SetPanel(null);
			LoadsCatalog.AddDevice(device);
		}

		/// <summary>
		/// Replaces whatever the channel held: an existing load is disconnected first, then any
		/// remaining connector of the channel's function is deleted. The load is attached to the
		/// panel, and a new connector links it to the parent actuator's bus function whose Id
		/// equals the channel's Identity; if none matches, the connector links only the load and
		/// the channel's Function becomes null.
		/// </summary>
		public void AddDeviceToActuator(LoadsProductViewModel device, ChannelContainer channel)
		{
			Domain panel = SelectedPanel.DomainPanel;
			if (channel.LoadAdded != null)
			{
				RemoveDeviceFromChannel(channel);
			}

			if (channel.Function != null)
			{
				PanelConnector panelconnector = channel.Function.GetPanelConnectors().FirstOrDefault();
				if (panelconnector != null)
				{
					PanelDesigner.DeletePanelConnector(panel, panelconnector);
				}
			}

			channel.LoadAdded = device;

			device.Load.SetPanel(panel);

			PanelConnector panelConnector = PanelDesigner.CreatePanelConnector(panel);
			IFunction refLoad = device.Load;
			PanelDesigner.CreateConnection(panelConnector, refLoad);
			BusFunction busFunction = channel.ParentActuator.Functions.FirstOrDefault(x=> x.Id == channel.Identity);
			channel.Function = busFunction;
			if (busFunction != null)
			{
				PanelDesigner.CreateConnection(panelConnector, busFunction);
			}
		}

		/// <summary>
		/// Reloads the actuator catalog products; the message argument is not read.
		/// </summary>
		public void UpdateCatalog(UpdateActuatorCatalogEventMessage e)
		{
			ActuatorCatalogVM.InitializeProducts();
		}

		#region IDataErrorInfo Members

		/// <summary>
		/// Reading any of the three mode properties re-runs the check and updates the shared
		/// message list as a side effect. The range 1 to 20 applies only when TakeFullControl is on
		/// and LetMeDoIt is off; for example, NbOfPanelsToCreate 0 records an error and disables
		/// StartConf, while 5 removes it.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				var result = string.Empty;

				if (columnName == nameof(LetMeDoIt) || columnName == nameof(TakeFullControl) || columnName == nameof(NbOfPanelsToCreate))
				{
					if (takeFullControl && !letMeDoIt)
					{
						if (NbOfPanelsToCreate < 1 || nbOfPanelsToCreate > 20)
						{
							result = Resources_Controllers.txtAddressRange3;
							AddErrorMessage(nameof(NbOfPanelsToCreate), result);
							return result;
						}
					}
					RemoveErrorMessage(nameof(NbOfPanelsToCreate));
					return result;
				}
				return result;
			}
		}
		public Dictionary<string, string> Messages
		{
			get
			{
				return messages;
			}
		}
		public string Error { get; }
		/// <summary>
		/// Returns the first recorded message, or an empty string when there are none.
		/// </summary>
		public string Message
		{
			get
			{
				if (messages != null && messages.Any())
				{
					return messages.FirstOrDefault().Value;
				}
				return string.Empty;
			}
		}
		public bool IsValid()
		{
			return !messages.Any();
		}

		/// <summary>
		/// Keeps the first error for a field; change notifications are raised even when nothing was
		/// added.
		/// </summary>
		private void AddErrorMessage(string field, string error)
		{
			if (!Messages.ContainsKey(field))
			{
				Messages.Add(field, error);
			}
			OnPropertyChanged(nameof(Messages));
			OnPropertyChanged(nameof(Message));
		}

		private void RemoveErrorMessage(string field)
		{
			if (Messages.ContainsKey(field))
			{
				_ = Messages.Remove(field);
			}
			OnPropertyChanged(nameof(Messages));
			OnPropertyChanged(nameof(Message));
		}
		#endregion IDataErrorInfo Members
	}
}
