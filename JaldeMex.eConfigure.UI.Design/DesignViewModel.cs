/*
 * Drives the design screen for one opened project. Construction prunes the installation's
 * buildings, takes the first remaining building as the default, wraps its floor domains in
 * FloorViewModel instances and picks a selected floor. Changes to that selection reset the
 * parameters panel and refresh links that span floors. A separate LoadFloorProductsAndLinks call
 * then builds each floor's products and links, the multifloor links and scene membership, all from
 * the state the constructor left. Commands edit floors, place, delete, copy and paste devices with
 * their links, save a selection as a solution, and create, edit and delete scenes. Scenes are
 * mirrored into SceneCatalog, and the checked link filter categories are stored as an installation
 * blob.
 */
using NLog;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Controls.Toaster;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.CommonProtocol;
using JaldeMex.Omega.Modules.Import;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.ProjectManagement.UiState;
using JaldeMex.Omega.UI.Design.Domains;
using JaldeMex.Omega.UI.Design.Floor;
using JaldeMex.Omega.UI.Design.LinkFilters;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Resources;
using JaldeMex.Omega.UI.Design.Scene;
using JaldeMex.Omega.UI.Design.Scene.Catalog;
using JaldeMex.Omega.UI.Design.Scene.Parameters;
using JaldeMex.Omega.UI.Design.Solution;
using JaldeMex.Omega.UI.Design.ThirdPartyDevice;
using Welsaria.Omega.Core.Library.Products;
using JaldeMex.Omega.Services.KnxTopology;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Design
{
    /// <summary>
    /// Raises property changes for its bindings and also subscribes to its own PropertyChanged, so
    /// assigning SelectedFloor or raising a change with an empty name has side effects beyond the
    /// binding update.
    /// </summary>
    public class DesignViewModel : NotifyPropertyChangedBase
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly ProjectTypeEnum projectType;
        /// <summary>
        /// Set by InitInstallation and used for floor creation, floor deletion and link
        /// initialisation. NewFloor and CreateSolutionExecute reload it from the installation's
        /// first building if it is still null.
        /// </summary>
        private Domain defaultBuilding;
        private readonly OmegaProject omegaProject;
        private readonly string currentProjectPath;
        private bool isFloorLoading = false;
        /// <summary>
        /// Starts at 1 from the constructor; the ZoneIndex setter stores the value without raising
        /// PropertyChanged.
        /// </summary>
        private int zoneIndex;
        private readonly Installation installation;
        /// <summary>
        /// Created once with the view model and exposed read-only through MultifloorChannelVM.
        /// </summary>
        private readonly MultifloorChannelViewModel multifloorChannelVM = new MultifloorChannelViewModel();
        /// <summary>
        /// Items captured for copy and paste. CopyDevices reads it twice, and
        /// DeleteSelectedItemsExecute drops deleted products from it by Id.
        /// </summary>
        private IList<SelectableItem> selectedItemsForCopy = new List<SelectableItem>();
        private ApplicationMode applicationMode;

        public bool IsFloorLoading
        {
            get { return isFloorLoading; }
            set
            {
                isFloorLoading = value;
                OnPropertyChanged("IsFloorLoading");
            }
        }

        /// <summary>
        /// Raised by CreateSolutionExecute when a selected zone pulled its products into the
        /// selection that is about to be saved.
        /// </summary>
        public event EventHandler<NotificationToasterEventArgs> NotifyToast;
        /// <summary>
        /// Raised at the end of ApplySceneTemplate after a template has filled the selected scene.
        /// </summary>
        public event EventHandler<EventArgs> NotifySceneParamChanged;

        /// <summary>
        /// Collections, visibility flags and the delete command are set up before the installation
        /// block because InitFloorList adds to floors and sets SelectedFloor. If the installation
        /// is null, no floors, scene catalog or scene mirroring are set up, and sceneCatalog stays
        /// null. Any exception during initialisation is logged and rethrown so the caller sees the
        /// failure.
        /// </summary>
        public DesignViewModel(OmegaProject omegaProject)
        {
            this.omegaProject = omegaProject;
            ApplicationMode = ConfigSettings.ApplicationMode;
            this.currentProjectPath = omegaProject.ProjectPath;
            this.projectType = omegaProject.Project.ProjectType;
            this.installation = omegaProject.Installation;
            floors = new ObservableCollection<FloorViewModel>();
            Scenes = new ObservableCollection<SceneViewModel>();
            ZoneIndex = 1;
            // Until the first floor arrives, the empty-floor message is shown and the floor image
            // is hidden.
            EmptyFloorMessageVisibility = true;
            FloorImageVisibility = false;

            //Workaround to be able to differ between project opening and user cleaning floor plans.
            this.floors.CollectionChanged += (sender, e) =>
            {
                if (this.floors.Count == 0)
                {
                    EmptyFloorMessageVisibility = true;
                    FloorImageVisibility = false;
                    return;
                }
                EmptyFloorMessageVisibility = false;
                FloorImageVisibility = true;
                MultifloorChannelControlVisibility = this.floors.Count > 1;
            };
            // Built eagerly here, unlike the lazily created commands, because the backing field is
            // readonly.
            deleteSelectedItems = new DelegateCommand(DeleteSelectedItemsExecute, DeleteSelectedItemsCanExecute);
            if (this.installation != null)
            {
                try
                {
                    // InitInstallation must run first because InitFloorList reads defaultBuilding,
                    // which it sets.
                    InitInstallation();
                    this.InitFloorList();
                    sceneCatalog = new SceneCatalogViewModel(installation);
                    sceneCatalog.PropertyChanged += SceneCatalog_PropertyChanged;
                    // Subscribed only after sceneCatalog exists, so the scenes that InitScenes
                    // adds later are forwarded to the catalog.
                    Scenes.CollectionChanged += Scenes_CollectionChanged;
                }
                catch (Exception e)
                {
                    logger.Error(e, "Error while initializing design view.\n{0}", e);
                    //Rethrow exception to allow ProjectManager to recover from this
                    throw;
                }
            }
            // Runs even without an installation, so LinkFilterCategories is always filled from the
            // library.
            GetEveryLinkFilterCategory();

            // Subscribed last, so the SelectedFloor assignment made by InitFloorList does not
            // trigger CleanParametersView or UpdateMultifloorLinks.
            this.PropertyChanged += this.OnPropertyChanged;
        }

        /// <summary>
        /// Keeps SelectedScene in step with the catalog selection. Because of the 'as' cast, a
        /// selected item that is not a SceneViewModel gives a null SelectedScene. The compatibility
        /// check then runs with a null scene list and the current floors.
        /// </summary>
        private void SceneCatalog_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedCatalogItem")
            {
                if (sceneCatalog.SelectedCatalogItem != null)
                    SelectedScene = sceneCatalog.SelectedCatalogItem as SceneViewModel;
                else
                    SelectedScene = null;
                SceneHelper.CheckSceneCompatibility(SelectedScene, null, Floors.ToList(), SceneCatalog);
            }
        }

        /// <summary>
        /// Only Add and Remove are forwarded to SceneCatalog, passing the changed items; other
        /// collection actions leave the catalog as it is.
        /// </summary>
        private void Scenes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    SceneCatalog.AddScene(e.NewItems);
                    break;

                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    SceneCatalog.RemoveScene(e.OldItems);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// An empty property name is the INotifyPropertyChanged convention for "all properties
        /// changed", so it triggers the same refresh as a floor change. The SelectedFloor setter
        /// raises only when the value differs, which is why EditFloorExecute assigns null before
        /// reassigning the same floor.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedFloor" || e.PropertyName == string.Empty)
            {
                CleanParametersView();
                UpdateMultifloorLinks();
            }
        }

        public delegate void EmptyAndCloseParametersPanel();

        /// <summary>
        /// Callback set by the view; CleanParametersView invokes it only when it is non-null and
        /// the left menu is in state "1".
        /// </summary>
        public EmptyAndCloseParametersPanel OnEmptyAndCloseParametersPanel
        {
            get;
            set;
        }
        
        /// <summary>
        /// Instanciate default building if the installation is new
        /// </summary>
        private void InitInstallation()
        {
            // Without an installation, an error dialog is shown and defaultBuilding stays null, so
            // any later floor work would have no building.
            if (this.installation == null)
            {
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.errorInitInstallation, false, string.Empty, DialogButtons.Ok, DialogIcon.Error);
                return;
            }
            //Delete buildings if there is more than one building
            if (this.installation.GetBuildings().Count > 1)
            {
                // With more than one building, every building whose name differs from the default
                // building name is deleted.
                Console.WriteLine("Clear building DataBase");
                // Iterates a ToList snapshot because DeleteBuilding changes the building
                // collection during the loop.
                foreach (Domain building in this.installation.GetBuildings().ToList())
                {
                    // Buildings carrying the default name are kept. For example, if two buildings
                    // both have other names, both are deleted, the count falls to zero, and the
                    // block below creates the default building and saves it.
                    if (building.Name != Resources_Design.defaultBuildingName)
                        InstallationDesigner.DeleteBuilding(this.installation, building);
                }
            }
            //Create building if there is no building in installation
            if (this.installation.GetBuildings().Count == 0)
            {
                Console.WriteLine("Create default building on DataBase");
                // Reached when the installation had no buildings or the prune removed them all.
                // Saving persists the new building at once.
                InstallationDesigner.CreateBuilding(this.installation, Resources_Design.defaultBuildingName, null);
                this.installation.Save();
            }
            // The first remaining building becomes the default. If several buildings share the
            // default name, the first of them is used.
            defaultBuilding = this.installation.GetBuildings().First();
        }

        /// <summary>
        /// Initialize floor list
        /// </summary>
        private void InitFloorList()
        {
            // Only children whose DomainType is Floor are wrapped. If the building has no children
            // at all, SelectedFloor is not touched and stays at its initial null.
            if (defaultBuilding.GetChildren().Count != 0)
            {
                foreach (Domain floor in DomainDesigner.GetAllChildren(defaultBuilding))
                {
                    if (floor.DomainType == DomainType.Floor)
                    {
                        // Built with false here, while NewFloor passes true for a floor that has
                        // just been created.
                        FloorViewModel floorViewModel = new FloorViewModel(floor, this.omegaProject, false);
                        this.Floors.Add(floorViewModel);
                    }
                }
                if (this.Floors.Any())
                {
                    // Restores the floor stored as the project's CurrentFloorId, falling back to
                    // the first floor when no Id matches.
                    FloorViewModel selectedFloor = Floors.FirstOrDefault(f => f.Id.Equals(omegaProject.Project.CurrentFloorId));
                    this.SelectedFloor = selectedFloor ?? this.Floors.First();
                }
                else
                {
                    this.SelectedFloor = null;
                }
            }
        }

        /// <summary>
        /// The order matters. Each floor's products must exist first, because
        /// InitMultifloorLinksList collects them through GetAllProducts, and InitScenes matches
        /// scene functions against those same products.
        /// </summary>
        public void LoadFloorProductsAndLinks()
        {
            foreach (FloorViewModel floor in this.Floors)
            {
                floor.UpdateProductsAndLinks();
            }
            InitMultifloorLinksList();
            InitScenes();
        }

        /// <summary>
        /// "1" is the state CleanParametersView checks before emptying the parameters panel.
        /// </summary>
        public void SetCatalogPanelOpen()
        {
            this.LeftOpenMenu = "1";
        }

        public void SetScenePanelOpen()
        {
            this.LeftOpenMenu = "2";
        }

        /// <summary>
        /// Returns a new collection, so adding to or removing from it does not change any floor.
        /// Floors are walked in order, and Union drops products already present by their default
        /// equality, so a product returned by two floors appears once, at its first floor's
        /// position.
        /// </summary>
        public ObservableCollection<ProductViewModel> GetAllProducts()
        {
            ObservableCollection<ProductViewModel> productVMList = new ObservableCollection<ProductViewModel>();
            foreach (FloorViewModel floor in this.Floors)
            {
                productVMList = new ObservableCollection<ProductViewModel>(productVMList.Union(floor.GetAllProducts()));
            }
            return productVMList;
        }

        /// <summary>
        /// Loads links of database for floor selected.
        /// </summary>
        private void InitMultifloorLinksList()
        {
            // Instantiates all links in database in ExistingCollection of "new" floors (switch selectedFloor=floor...)
            LinkHelper.InitializeLinks(defaultBuilding, GetAllProducts(), Floors.ToList());
            // After all floors' links exist, only the selected floor's links have their opacity
            // aligned with that floor's setting.
            if (SelectedFloor == null)
                return;
            foreach (LinkViewModel link in SelectedFloor.Links)
            {
                if (link.Opacity != SelectedFloor.SelectedLinkOpacityForFloor)
                {
                    link.Opacity = SelectedFloor.SelectedLinkOpacityForFloor;
                }
            }
        }

        /// <summary>
        /// Update links when an other floor is selected.
        /// </summary>
        private void UpdateMultifloorLinks()
        {
            // Runs on every selection change through OnPropertyChanged. It does nothing when
            // SelectedFloor is null, for example after the last floor is removed.
            if (SelectedFloor != null)
            {
                List<LinkViewModel> linkToRemove = new List<LinkViewModel>();
                foreach (LinkViewModel link in SelectedFloor.Links)
                {
                    if (link.Opacity != SelectedFloor.SelectedLinkOpacityForFloor)
                    {
                        link.Opacity = SelectedFloor.SelectedLinkOpacityForFloor;
                    }
                    // Each link is positioned at the map its core link stores for the newly
                    // selected floor, so a link shared by floors shows at the right place on each.
                    link.X = link.CoreLink.GetMap(SelectedFloor.Floor).X;
                    link.Y = link.CoreLink.GetMap(SelectedFloor.Floor).Y;

                    // Mark for remove link not pointing multifloor devices
                    if (LinkHelper.IsLinkToBeRemoved(link))
                    {
                        // Links are only collected here, because removing from SelectedFloor.Links
                        // while enumerating it would invalidate the foreach.
                        linkToRemove.Add(link);
                    }
                }
                // Remove all Links with only one ConnectionMember
                foreach (LinkViewModel link in linkToRemove)
                {
                    SelectedFloor.Links.Remove(link);
                }
            }
        }

        #region NewFloor
        private ICommand addNewFloor;

        /// <summary>
        /// Created on first access and then reused, like the other lazily built commands here.
        /// </summary>
        public ICommand AddNewFloor
        {
            get { return addNewFloor ?? (addNewFloor = new DelegateCommand(AddNewFloorExecute)); }
        }

        private void AddNewFloorExecute()
        {
            // At 10 or more floors, a warning is shown and no floor dialog opens.
            if (this.Floors.Count >= 10)
            {
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.MsgMaxFloors, true, Resources_Design.tittleMaxFloors, DialogButtons.Ok, DialogIcon.Warning);
            }
            else
            {
                // The dialog receives the project path and the names of the existing floors.
                FloorInformation infoWin = new FloorInformation(currentProjectPath, this.Floors.ToList().Select(f => f.Name).ToList());

                ModalDialogWindow mdw = new ModalDialogWindow(Application.Current.MainWindow, infoWin, true, Resources_Design.tittleFloorInformationModalNewFloor);
                // Lets the dialog's view model close the window. ShowDialog blocks, so
                // ButtonResult is read after the user has finished.
                infoWin.ViewModel.CloseModal = mdw.Close;
                mdw.ShowDialog(true);

                if (infoWin.ViewModel.ButtonResult == DialogButtonResult.Ok)
                {
                    NewFloor(infoWin.ViewModel);
                    // NewFloor appends, so Last is the floor just created. Assigning it runs the
                    // selection side effects in OnPropertyChanged.
                    SelectedFloor = Floors.Last();
                    MultifloorChannelControlVisibility = this.Floors.Count > 1;
                }
            }
        }

        /// <summary>
        /// Creates a new floor in database
        /// </summary>
        /// <param name="floorInformationViewModel"></param>
        public void NewFloor(FloorInformationViewModel floorInformationViewModel)
        {
            // Creates the floor domain under the default building, stores the trimmed name and
            // description, the plan image and a (0,0) shape, and persists them with ModifyDomain
            // before wrapping the domain. Adding the wrapper raises Floors.CollectionChanged,
            // which updates the visibility flags.
            if (this.defaultBuilding == null)
            {
                this.defaultBuilding = this.installation.GetBuildings().First();
            }
            Domain floor = DomainDesigner.CreateChild(this.defaultBuilding, floorInformationViewModel.Name.Trim());
            // Description may be null, so it is trimmed only when present; the name is always
            // trimmed and must not be null.
            if (floorInformationViewModel.Description != null)
            {
                floor.Description = floorInformationViewModel.Description.Trim();
            }
            floor.SetImage(floorInformationViewModel.Plan);
            floor.Shape = new Point(0, 0).ToString();
            DomainDesigner.ModifyDomain(floor);
            this.Floors.Add(new FloorViewModel(floor, this.omegaProject, true));
        }
        #endregion

        #region EditFloor
        private ICommand editFloor;

        public ICommand EditFloor
        {
            get { return editFloor ?? (editFloor = new DelegateCommand<FloorViewModel>(EditFloorExecute)); }
        }

        private void EditFloorExecute(FloorViewModel floorToEdit)
        {
            // Same dialog as for a new floor, but given the floor being edited.
            FloorInformation infoWin = new FloorInformation(currentProjectPath, floors.ToList().Select(f => f.Name).ToList(), floorToEdit);
            ModalDialogWindow mdw = new ModalDialogWindow(Application.Current.MainWindow, infoWin, true, string.Format(Resources_Design.tittleFloorInformationModalEditFloor, floorToEdit.Name));
            infoWin.ViewModel.CloseModal = mdw.Close;
            mdw.ShowDialog(true);

            if (infoWin.ViewModel.ButtonResult == DialogButtonResult.Ok)
            {
                UpdateFloor(floorToEdit, infoWin.ViewModel);
                // Assigning null and then the same floor makes the setter see two changes. This
                // re-runs CleanParametersView and UpdateMultifloorLinks for a floor that stays
                // selected.
                SelectedFloor = null;
                SelectedFloor = floorToEdit;
            }
        }

        /// <summary>
        /// Updates both the view model and the underlying floor domain, then persists the domain.
        /// </summary>
        public void UpdateFloor(FloorViewModel floorToEdit, FloorInformationViewModel floorInformationViewModel)
        {
            floorToEdit.Name = floorInformationViewModel.Name.Trim();
            floorToEdit.Description = floorInformationViewModel.Description?.Trim();
            // The old plan is kept so its size can be compared with the new plan.
            BitmapImage oldFloorPlan = floorToEdit.Plan;
            floorToEdit.Plan = Import.ByteArrayToBitmapImage(floorInformationViewModel.Plan);
            // replacing floor plan with a smaller one (don't allow smaller)
            if (oldFloorPlan.Width > floorToEdit.Plan.Width || oldFloorPlan.Height > floorToEdit.Plan.Height)
            {
                floorToEdit.AlertPlanSmaller = true;
            }
            // Set even when the chosen plan is the same image as before.
            floorToEdit.IsNewPlan = true;
            // update floor values
            floorToEdit.Floor.Name = floorInformationViewModel.Name.Trim();
            floorToEdit.Floor.Description = floorInformationViewModel.Description?.Trim();
            floorToEdit.Floor.SetImage(floorInformationViewModel.Plan);
            DomainDesigner.ModifyDomain(floorToEdit.Floor);
        }
        #endregion

        #region MoveFloors
        private ICommand moveUpFloor;
        private ICommand moveDownFloor;

        public ICommand MoveUpFloor
        {
            get { return moveUpFloor ?? (moveUpFloor = new DelegateCommand<FloorViewModel>(MoveUpFloorExecute, MoveUpFloorCanExecute)); }
        }

        public ICommand MoveDownFloor
        {
            get { return moveDownFloor ?? (moveDownFloor = new DelegateCommand<FloorViewModel>(MoveDownFloorExecute, MoveDownFloorCanExecute)); }
        }

        /// <summary>
        /// Compares with ==, so this returns -1 when the floor is not in Floors.
        /// </summary>
        private int GetFloorIndex(FloorViewModel floor)
        {
            return Floors.ToList().FindIndex(fl => fl == floor);
        }

        private void MoveUpFloorExecute(FloorViewModel floor)
        {
            int index = GetFloorIndex(floor);
            // MoveUpFloorCanExecute keeps this from running for the first floor; the index is not
            // checked again here.
            MovefloorUp(index);
        }

        private bool MoveUpFloorCanExecute(FloorViewModel floor)
        {
            bool canExecute = false;
            // True only when there is a floor above. Index 0 gives -1 and false; a floor that is
            // not found gives -2 and false.
            if (GetFloorIndex(floor) - 1 >= 0)
            {
                canExecute = true;
            }
            return canExecute;
        }

        /// <summary>
        /// The domain order is changed first, then the observable collection is moved. A Move
        /// leaves the floor count unchanged, so the visibility flags stay the same.
        /// </summary>
        private void MovefloorUp(int floorIndex)
        {
            FloorViewModel floorToMove = Floors[floorIndex];
            FloorViewModel floorMovedDown = Floors[floorIndex - 1];
            DomainDesigner.MoveBefore(floorToMove.Floor, floorMovedDown.Floor);
            Floors.Move(floorIndex, floorIndex - 1);
        }

        private void MoveDownFloorExecute(FloorViewModel floor)
        {
            var listFloors = this.Floors.ToList();
            int index = listFloors.FindIndex(fl => fl == floor);
            // Guards the last floor. With 3 floors, index 2 gives 3 < 3, which is false, so
            // nothing moves.
            if (index + 1 < listFloors.Count)
            {
                MovefloorDown(index);
            }
        }

        private bool MoveDownFloorCanExecute(FloorViewModel floor)
        {
            bool canExecute = false;
            var listFloors = this.Floors.ToList();
            // True when a floor follows the given one. A floor that is not found gives -1 + 1 = 0,
            // which is below any non-zero count.
            if (listFloors.FindIndex(fl => fl == floor) + 1 < listFloors.Count)
            {
                canExecute = true;
            }
            return canExecute;
        }

        private void MovefloorDown(int floorIndex)
        {
            FloorViewModel floorToMove = Floors[floorIndex];
            FloorViewModel floorMovedUp = Floors[floorIndex + 1];
            // Mirrors MovefloorUp: the domain order changes before the collection move.
            DomainDesigner.MoveAfter(floorToMove.Floor, floorMovedUp.Floor);
            Floors.Move(floorIndex, floorIndex + 1);
        }

        #endregion

        #region DeleteFloor
        private ICommand deleteFloor;

        public ICommand DeleteFloor
        {
            get { return deleteFloor ?? (deleteFloor = new DelegateCommand<FloorViewModel>(DeleteFloorExecute)); }
        }

        /// <summary>
        /// The floor is removed only after the user confirms with Yes. The multifloor control is
        /// recomputed afterwards because the CollectionChanged handler skips that flag once no
        /// floors are left.
        /// </summary>
        private void DeleteFloorExecute(FloorViewModel item)
        {
            if (ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, string.Format(Resources_Design.msgFloorInformationModalDeleteFloor, item.Name), true, Resources_Design.tittleFloorInformationModalDeleteFloor, DialogButtons.YesNo, DialogIcon.Warning) == DialogButtonResult.Yes)
            {
                RemoveFloor(item);
                MultifloorChannelControlVisibility = this.Floors.Count > 1;
            }
        }

        /// <summary>
        /// Deletes a floor in database
        /// </summary>
        /// <param name="item"></param>
        public void RemoveFloor(FloorViewModel item)
        {
            // The floor's products are taken out of every scene before anything else is removed.
            // The Ids of its links are captured before the floor leaves the collection so they can
            // be matched on other floors.
            RemoveAllProductsFromScene(item.GetAllProducts());
            List<int> linksToBeRemoved = item.Links.Select(l => l.CoreLink.Id).ToList();
            // Raises CollectionChanged, which switches to the empty-floor message when this was
            // the last floor.
            this.Floors.Remove(item);
            if (this.Floors.Count == 0)
            {
                // If there are not floors, selected floor is null
                SelectedFloor = null;
            }
            // if there are floors, and selected floor is deleted
            else if (SelectedFloor == null)
            {
                SelectedFloor = Floors.First();
            }
            
            // remove links from other floors
            foreach (FloorViewModel floorVM in this.Floors)
            {
                // Iterates a copy because matching links are removed from floorVM.Links inside the
                // loop.
                var linksToRemove = new List<LinkViewModel>(floorVM.Links);
                foreach (LinkViewModel link in linksToRemove)
                {
                    var linkId = link.CoreLink.Id;
                    // A link that also appeared on the deleted floor is dropped from every other
                    // floor, matched by its core link Id.
                    if (linksToBeRemoved.Contains(linkId))
                    {
                        floorVM.Links.Remove(link);
                    }
                }
            }
            // The floor domain is found by Id among the default building's children and deleted;
            // only the first match is deleted.
            foreach (Domain floor in DomainDesigner.GetAllChildren(defaultBuilding))
            {
                if (floor.Id == item.Id)
                {
                    DomainDesigner.DeleteChild(defaultBuilding, floor);
                    break;
                }
            }
        }
        #endregion

        #region AddDevicetoMap

        private ICommand addDeviceToMap;

        /// <summary>
        /// Adds new device on map.
        /// </summary>
        /// <param name="device"></param>
        private void AddDeviceToMapExecute(CatalogProductViewModel device)
        {
            // When both stored positions are exactly 0, the centre of the plan is used and stored.
            // For a 1200x800 plan the device goes to (600, 400), and later adds reuse that point
            // until the view sets new positions.
            if (this.FloorXPosition == 0 && this.FloorYPosition == 0 && SelectedFloor != null)
            {
                this.FloorXPosition = SelectedFloor.Plan.Width / 2;
                this.FloorYPosition = SelectedFloor.Plan.Height / 2;
            }
            // With no selected floor the call is skipped, errorMessage is null and no dialog
            // appears. The bill-of-materials count event below is still published.
            string errorMessage = SelectedFloor?.AddNewDeviceToMap(this.projectType, device, this.FloorXPosition, this.FloorYPosition, this.IsZoomOut, this.IsEyeChecked);
            EventAggregator.Instance.Publish(new UpdateBomDevicesCountEventMessage());
            if (!string.IsNullOrEmpty(errorMessage))
            {
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, errorMessage, true, Resources_Design.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
            }
        }

        private readonly ICommand deleteSelectedItems;
        private object selectedExpander;
        private double minimumZoom;

        public ICommand DeleteSelectedItems
        {
            get { return deleteSelectedItems; }
        }

        /// <summary>
        /// Deletion is possible only when a floor is selected and something on it is selected.
        /// </summary>
        private bool DeleteSelectedItemsCanExecute()
        {
            return SelectedFloor != null && SelectedFloor.SelectedItems.Any();
        }

        /// <summary>
        /// The user confirms first. A copy of SelectedItems is walked because the removal calls
        /// below change the floor's own collections. Items are handled by type: products, zones and
        /// channels. The selection is cleared and the parameters panel emptied only when the user
        /// confirmed.
        /// </summary>
        private void DeleteSelectedItemsExecute()
        {
            if (SelectedFloor != null && ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgDeleteElement, true, Resources_Design.titleDeleteElement, DialogButtons.OkCancel, DialogIcon.None) == DialogButtonResult.Ok)
            {
                foreach (SelectableItem selIt in new List<SelectableItem>(SelectedFloor.SelectedItems))
                {
                    var vm = selIt as ProductViewModel;
                    if (vm != null)
                    {
                        // Remove channels from scenes
                        this.RemoveFromScene(selIt as ProductViewModel);
                        this.SelectedFloor.RemoveDeviceFromMap(selIt as ProductViewModel);
                        if (vm.Load != null)
                        {
                            // remove all associated PanelConnector objects (multifloor link related)
                            foreach (var panelConnector in vm.Load.GetPanelConnectors())
                            {
                                PanelDesigner.DeletePanelConnector(panelConnector.Domain, panelConnector);
                            }
                        }

                        // remove item from selected items for copy
                        SelectableItem itemToRemove = SelectedItemsForCopy.FirstOrDefault(p => p is ProductViewModel && (p as ProductViewModel).Id == vm.Id);
                        if (itemToRemove != null)
                        {
                            SelectedItemsForCopy.Remove(itemToRemove);
                        }
                        EventAggregator.Instance.Publish(new UpdateBomDevicesCountEventMessage());
                    }
                    else
                    {
                        var vm2 = selIt as ZoneViewModel;
                        if (vm2 != null)
                        {
                            // Remove channels from scenes
                            // Remove devices from this zone.
                            this.RemoveAllProductsFromScene(vm2.Products);
                            // Remove devices from subzones.
                            foreach (ZoneViewModel subZ in vm2.SubZones)
                            {
                                this.RemoveAllProductsFromScene(subZ.Products);
                            }
                            this.SelectedFloor.DeleteZone(selIt as ZoneViewModel);
                        }
                        else
                        {
                            var vm3 = selIt as ChannelViewModel;
                            if (vm3 != null)
                            {
                                // For a channel item, the floor's current SelectedLinkMember is
                                // removed from its SelectedLink, not the item from the loop.
                                this.SelectedFloor.RemoveLinkMember(this.SelectedFloor.SelectedLinkMember, this.SelectedFloor.SelectedLink);
                            }

                        }
                    }
                }
                SelectedFloor.SelectedItems.Clear();
                this.CleanParametersView();
            }
        }

        /// <summary>
        /// Takes every product of the collection out of every scene that holds one of its channels.
        /// </summary>
        private void RemoveAllProductsFromScene(ObservableCollection<ProductViewModel> products)
        {
            foreach (ProductViewModel product in products)
            {
                this.RemoveFromScene(product);
            }
        }

        /// <summary>
        /// Looks at each channel of the product and every scene whose Members contain it. The scene
        /// list is copied with ToList because scene.Members changes inside the loop.
        /// </summary>
        private void RemoveFromScene(ProductViewModel selIt)
        {
            foreach (ChannelViewModel channel in selIt.Channels)
            {
                foreach (var scene in this.Scenes.Where(s => s.Members.Contains(channel)).ToList())
                {
                    // A bus product's core member is found through the channel's function, while a
                    // load product's member is found through the load itself. In both cases the
                    // channel is then removed from the scene view model.
                    if (selIt.Device != null)
                    {
                        LinkDesigner.DeleteMember(scene.Scene.Link, scene.Scene.Link.GetMember(channel.Function));
                    }
                    else
                    {
                        LinkDesigner.DeleteMember(scene.Scene.Link, scene.Scene.Link.GetMember(selIt.Load));
                    }
                    scene.Members.Remove(channel);
                }
            }
        }

        /// <summary>
        /// This is used to set the Parameters panel to its default view: without any object.
        /// </summary>
        private void CleanParametersView()
        {
            // Acts only while the left menu is in state "1", the value that SetCatalogPanelOpen
            // sets; in other states the parameters panel is left as it is.
            if (OnEmptyAndCloseParametersPanel != null && LeftOpenMenu == "1")
            {
                OnEmptyAndCloseParametersPanel();
            }
        }

        public ICommand AddDeviceToMap
        {
            get { return addDeviceToMap ?? (addDeviceToMap = new DelegateCommand<CatalogProductViewModel>(AddDeviceToMapExecute)); }
        }
        #endregion

        #region HideShowLinks

        private ICommand hideShowLinks;

        public ICommand HideShowLinks
        {
            get { return hideShowLinks ?? (hideShowLinks = new DelegateCommand<bool>(HideShowLinksExecute)); }
        }

        /// <summary>
        /// IsEyeChecked also decides how newly placed devices and pasted links show, since pasted
        /// links get CanShow = !isEyechecked. Floors are told to hide links when the eye is not
        /// checked.
        /// </summary>
        private void HideShowLinksExecute(bool isChecked)
        {
            this.IsEyeChecked = isChecked;
            Floors.ToList().ForEach(f => f.HideShowLinks(!isChecked));
            this.ReCheckEveryLinkFilter(isChecked);
        }


        /// <summary>
        /// Changes all filter boxes to checked.
        /// </summary>
        /// <param name="isChecked"></param>
        private void ReCheckEveryLinkFilter(bool isChecked)
        {
            if (isChecked) // if link button is pressed again
            {
                // The constructor normally fills this collection, so this branch runs only if it
                // has been cleared to null. GetEveryLinkFilterCategory then refills it.
                if (this.LinkFilterCategories == null)
                {
                    this.LinkFilterCategories = new ObservableCollection<LinkCategoryViewModel>();
                    this.GetEveryLinkFilterCategory();
                }
                // Checks every category but does not call Filtering, so the channels' CanShow
                // values stay as they are until filtering runs again.
                this.LinkFilterCategories.ToList().ForEach(c => c.IsChecked = true);
            }
        }

        #endregion

        public string LeftOpenMenu
        {
            get { return leftOpenMenu; }
            set
            {
                leftOpenMenu = value;
                this.OnPropertyChanged("LeftOpenMenu");
            }
        }

        private string leftOpenMenu;

        public Domain DefaultBuilding
        {
            get { return defaultBuilding; }
        }

        private readonly ObservableCollection<FloorViewModel> floors;

        public ObservableCollection<FloorViewModel> Floors
        {
            get { return floors; }
        }

        private FloorViewModel selectedFloor;

        /// <summary>
        /// Raises PropertyChanged only when the reference changes. The class's own handler then
        /// empties the parameters panel and repositions and prunes the new floor's links.
        /// </summary>
        public FloorViewModel SelectedFloor
        {
            get { return this.selectedFloor; }
            set
            {
                if (selectedFloor != value)
                {
                    selectedFloor = value;
                    OnPropertyChanged("SelectedFloor");
                }
            }
        }

        private bool emptyFloorMessageVisibility;

        public bool EmptyFloorMessageVisibility
        {
            get { return emptyFloorMessageVisibility; }
            set
            {
                emptyFloorMessageVisibility = value;
                OnPropertyChanged("EmptyFloorMessageVisibility");
            }
        }

        private bool isEyechecked;

        public bool IsEyeChecked
        {
            get { return isEyechecked; }
            set
            {
                isEyechecked = value;
                OnPropertyChanged("IsEyeChecked");
            }
        }

        private bool floorImageVisibility;

        public bool FloorImageVisibility
        {
            get { return floorImageVisibility; }
            set
            {
                floorImageVisibility = value;
                OnPropertyChanged("FloorImageVisibility");
            }
        }

        public double MinimumZoom
        {
            get { return this.minimumZoom; }
            set
            {
                minimumZoom = value;
                OnPropertyChanged("MinimumZoom");
            }
        }

        private bool multifloorChannelControlVisibility;

        public bool MultifloorChannelControlVisibility
        {
            get { return multifloorChannelControlVisibility; }
            set
            {
                multifloorChannelControlVisibility = value;
                OnPropertyChanged("MultifloorChannelControlVisibility");
            }
        }

        public int ZoneIndex
        {
            get { return zoneIndex; }
            set { zoneIndex = value; }
        }

        public object SelectedExpander
        {
            get { return selectedExpander; }
            set
            {
                selectedExpander = value;
                OnPropertyChanged("SelectedExpander");
            }
        }

        public MultifloorChannelViewModel MultifloorChannelVM
        {
            get { return this.multifloorChannelVM; }
        }

        /// <summary>
        /// Raises PropertyChanged only when a different list instance is assigned; changes to the
        /// list's contents raise nothing.
        /// </summary>
        public IList<SelectableItem> SelectedItemsForCopy
        {
            get { return selectedItemsForCopy; }
            set
            {
                if (selectedItemsForCopy != value)
                {
                    selectedItemsForCopy = value;
                    OnPropertyChanged("SelectedItemsForCopy");
                }
            }
        }

        /// <summary>
        /// Created lazily by GetLinksWhenCopying, and read by CreateLinksOnCopiedObjects together
        /// with each link's map on the source floor.
        /// </summary>
        public List<Tuple<Link, LinkMap>> SelectedLinksForCopy
        {
            get;
            set;
        }

        /// <summary>
        /// PasteBusDevice adds to this list without creating it, so it must be assigned before
        /// CopyDevices pastes bus devices. Each entry pairs the pasted product with the original
        /// device's Id.
        /// </summary>
        public List<Tuple<ProductViewModel, int>> CopiedBuses
        {
            get;
            internal set;
        }

        /// <summary>
        /// PastePowerDevice adds to this list without creating it. Each entry pairs the pasted
        /// product with the original load's Id.
        /// </summary>
        public List<Tuple<ProductViewModel, int>> CopiedLoads
        {
            get;
            internal set;
        }

        /// <summary>
        /// Initialised once in the constructor; adds and removes reach SceneCatalog through
        /// Scenes_CollectionChanged when an installation exists.
        /// </summary>
        public ObservableCollection<SceneViewModel> Scenes
        {
            get;
        }

        private SceneViewModel selectedScene;

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the same scene is set again.
        /// </summary>
        public SceneViewModel SelectedScene
        {
            get { return this.selectedScene; }
            set
            {
                this.selectedScene = value;
                this.OnPropertyChanged(nameof(SelectedScene));
            }
        }

        private SceneCatalogViewModel sceneCatalog;

        public SceneCatalogViewModel SceneCatalog
        {
            get { return this.sceneCatalog; }
            set
            {
                this.sceneCatalog = value;
                this.OnPropertyChanged(nameof(SceneCatalog));
            }
        }

        public ApplicationMode ApplicationMode
        {
            get { return applicationMode; }
            set
            {
                applicationMode = value;
                OnPropertyChanged("ApplicationMode");
            }
        }

        #region Zoom

        /// <summary>
        /// Read when placing or pasting devices so that new icons match the current zoom level.
        /// </summary>
        public bool IsZoomOut
        {
            get;
            private set;
        }

        /// <summary>
        /// Apply zoom to show/hide products.
        /// </summary>
        /// <param name="isBelowZoomLimit"> true if must zoom out.</param>
        public void ApplyDisplay(bool isBelowZoomLimit)
        {
            this.IsZoomOut = isBelowZoomLimit;
            this.ResizeProductsIcon(isBelowZoomLimit);
        }

        /// <summary>
        /// Resizes all floor products to "normal" size or "half-normal" size.
        /// </summary>
        /// <param name="reduceSize">true if to reduce size, false if to enlarge size.</param>
        private void ResizeProductsIcon(bool reduceSize)
        {
            if (reduceSize)
            {
                foreach (ProductViewModel product in SelectedFloor.GetAllProducts())
                {
                    product.IconRepresentation.Width = ProductIconRepresentation.XSmallWidth;
                    product.IconRepresentation.Height = ProductIconRepresentation.XSmallHeight;
                }
            }
            else
            {
                foreach (ProductViewModel product in SelectedFloor.GetAllProducts())
                {
                    product.IconRepresentation.Width = ProductIconRepresentation.XNormalWidth;
                    product.IconRepresentation.Height = ProductIconRepresentation.XNormalHeight;
                }
            }
        }

        #endregion

        public double FloorXPosition { get; set; }

        public double FloorYPosition { get; set; }

        #region Volume

        /// <summary>
        /// Solutions can be created only from a non-empty selection on the selected floor.
        /// </summary>
        private bool CreateSolutionCanExecute()
        {
            return this.SelectedFloor != null && SelectedFloor.SelectedItems != null && SelectedFloor.SelectedItems.Any();
        }

        private ICommand createSolution;

        public ICommand CreateSolution
        {
            get { return createSolution ?? (createSolution = new DelegateCommand(CreateSolutionExecute, CreateSolutionCanExecute)); }
        }

        /// <summary>
        /// After the user confirms the dialog, builds a solution from the dialog data and the
        /// current selection, writes it through JSONfileHelper, and raises SolutionsUpdated. Any
        /// exception in that process is logged and reported with an error dialog instead of being
        /// rethrown.
        /// </summary>
        private void CreateSolutionExecute()
        {
            if (this.SelectedFloor?.SelectedItems != null)
            {
                SolutionInformation infoWin = new SolutionInformation();
                ModalDialogWindow mdw = new ModalDialogWindow(Application.Current.MainWindow, infoWin, true, Resources_Design.titleCreateSolution);
                infoWin.ViewModel.CloseModal = mdw.Close;
                mdw.ShowDialog(true);

                if (infoWin.ViewModel.ButtonResult == DialogButtonResult.Ok)
                {
                    try
                    {
                        if (this.defaultBuilding == null)
                        {
                            this.defaultBuilding = this.installation.GetBuildings().First();
                        }
                        SolutionToSerialize solToSave = new SolutionToSerialize(infoWin.ViewModel);

                        if (this.SelectedFloor?.SelectedItems != null && this.SelectedFloor.SelectedItems.Any())
                        {
                            //Select All the items of the zone if one object of the zone has been selected
                            if (this.SelectItemsInZone(this.SelectedFloor.SelectedItems))
                                NotifyToast?.Invoke(this, new NotificationToasterEventArgs(Criticity.Info, Resources_Design.ZoneSolutionTitle, Resources_Design.ZoneSolutionContent));
                            // The expanded selection is serialised together with the selected
                            // floor's domain.
                            solToSave.ItemsToSave = this.RetrieveSolutionToSerialize(this.SelectedFloor.SelectedItems);
                        }
                        // The flag is copied from KonamiCode.Instance.IsAdmin at the moment of
                        // saving.
                        solToSave.IsZallanexSolution = Konami.KonamiCode.Instance.IsAdmin;
                        JSONfileHelper.CreateFile(solToSave);
                        // Raised only after the file has been written; a failure before this point
                        // skips it.
                        this.SolutionsUpdated?.Invoke(this, new EventArgs());
                    }
                    catch (Exception e)
                    {
                        logger.Error(e, "Error while creating solution.\n{0}", e);
                        ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgErrorCreatingSolution, true, Resources_Design.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Products are first gathered into a separate list because itemsSelected is
        /// SelectedFloor.SelectedItems itself, and adding to it while enumerating it would break
        /// the foreach. Only the zone and its direct subzones are visited. The return value tells
        /// whether any zone was selected.
        /// </summary>
        private bool SelectItemsInZone(IEnumerable<SelectableItem> itemsSelected)
        {
            bool isAnyZoneSelected = false;
            IList<SelectableItem> tempSelectedItems = new List<SelectableItem>();
            foreach (SelectableItem selItem in itemsSelected)
            {
                if (selItem is ZoneViewModel)
                {
                    SelectItemsInZone(selItem as ZoneViewModel, tempSelectedItems);
                    foreach (ZoneViewModel subZone in (selItem as ZoneViewModel).SubZones)
                        SelectItemsInZone(subZone, tempSelectedItems);
                    isAnyZoneSelected = true;
                }
            }

            foreach (var item in tempSelectedItems)
            {
                // Products that were already selected are not added a second time.
                if (!SelectedFloor.SelectedItems.Contains(item))
                    SelectedFloor.SelectedItems.Add(item);
            }
            return isAnyZoneSelected;
        }

        /// <summary>
        /// Adds each product once across all visited zones and marks it IsSelected so the map shows
        /// it selected.
        /// </summary>
        private static void SelectItemsInZone(ZoneViewModel zone, ICollection<SelectableItem> tempSelectedItems)
        {
            foreach (SelectableItem product in zone.Products)
            {
                if (!tempSelectedItems.Contains(product))
                {
                    tempSelectedItems.Add(product);
                    product.IsSelected = true;
                }
            }
        }

        private SProducts RetrieveSolutionToSerialize(IEnumerable<SelectableItem> selectedItems)
        {
            return new SProducts(this.SelectedFloor.Floor, selectedItems);
        }

        #endregion

        #region Create On/Off Timer Solutions

        private SolutionCatalogViewModel solutionCatalog;

        /// <summary>
        /// Created on first access. The zoom of the floor selected at that moment, or 1.0 when none
        /// is selected, is passed in and not updated later.
        /// </summary>
        public SolutionCatalogViewModel SolutionCatalog
        {
            get
            {
                if (this.solutionCatalog == null)
                {
                    this.solutionCatalog = new SolutionCatalogViewModel(this.installation, this, SelectedFloor?.Zoom ?? 1.0);
                }
                return this.solutionCatalog;
            }
        }

        internal event EventHandler SolutionsUpdated;

        #endregion

        #region Third Party Device

        private ThirdPartyDeviceCatalogViewModel thirdPartyDeviceCatalog;

        /// <summary>
        /// Created on first access. The setter raises a change so bindings pick up the replacement
        /// made by UpdateThirdPartyDeviceCatalog.
        /// </summary>
        public ThirdPartyDeviceCatalogViewModel ThirdPartyDeviceCatalog
        {
            get
            {
                if (this.thirdPartyDeviceCatalog == null)
                {
                    this.thirdPartyDeviceCatalog = new ThirdPartyDeviceCatalogViewModel(this.installation, this);
                }
                return this.thirdPartyDeviceCatalog;
            }
            set
            {
                this.thirdPartyDeviceCatalog = value;
                OnPropertyChanged(nameof(ThirdPartyDeviceCatalog));
            }
        }

        public void UpdateThirdPartyDeviceCatalog(UpdateThirdPartyCatalogEventMessage message = null)
        {
            // Always replaces the catalog with a fresh instance built from the installation.
            ThirdPartyDeviceCatalog = new ThirdPartyDeviceCatalogViewModel(this.installation, this);
        }

        #endregion

        #region CreateThirdpartyDevice

        private ICommand createThirdPartyDevice;

        public ICommand CreateThirdPartyDevice
        {
            get { return createThirdPartyDevice ?? (createThirdPartyDevice = new DelegateCommand(CreateThirdPartyDeviceExecute,CreateThirdPartyDeviceCanExecute)); }
        }

        private bool CreateThirdPartyDeviceCanExecute()
        {
            // Requires a selected floor and an integrator version from the configuration settings.
            var r = (this.SelectedFloor != null && ConfigSettings.IsIntegratorVersion);
            return r;
        }

        public void CreateThirdPartyDeviceExecute()
        {
            EventAggregator.Instance.Publish(new OpenThirdPartyDeviceToolEventMessage());
        }

        #endregion

        #region CopyPaste

        /// <summary>
        /// Get Domain where mouse click occurred, wheter it is in a Zone or in a Floor.
        /// </summary>
        /// <param name="X"> Coordinates in scene.</param>
        /// <param name="Y"></param>
        /// <returns>Floor or Zone where mouse position is. Else, returns null.</returns>
        public Domain GetTheDomainOfTheItem(double X, double Y)
        {
            ZoneViewModel myZone = null;
            foreach (ZoneViewModel zone in SelectedFloor.Zones)
            {
                if (DesignZoneHelper.PointCollectionContainsPoint(zone.Points, new Point(X, Y)))
                {
                    myZone = zone;
                }
                foreach (ZoneViewModel subZone in zone.SubZones)
                {
                    if (DesignZoneHelper.PointCollectionContainsPoint(subZone.Points, new Point(X, Y)))
                    {
                        myZone = subZone;
                    }
                }
            }

            if (myZone == null)
            {
                return SelectedFloor.Floor;
            }
            else
            {
                return myZone.Zone;
            }
        }

        /// <summary>
        /// Retrieves Links to copy from item selected. The retrieved Links are related to KnxBusFunctions and Dim Channels.
        /// </summary>
        /// <param name="product"></param>
        public void GetLinksWhenCopying(ProductViewModel product)
        {
            if (SelectedLinksForCopy == null)
            {
                SelectedLinksForCopy = new List<Tuple<Link, LinkMap>>();
            }

            if (product.Device != null)
            {
                foreach (IFunction function in product.Device.GetFunctions())
                {
                    foreach (var link in function.GetLinks().ToList())
                    {
                        if (!SelectedLinksForCopy.Exists(x => x.Item1.Id == link.Id))
                        {
                            var map = link.GetMap(SelectedFloor.Floor);
                            SelectedLinksForCopy.Add(new Tuple<Link, LinkMap>(link, map));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works in two passes. The first pass creates every core copy and records the original id
        /// to copy mapping. The second pass builds and places the view models from those mappings.
        /// The target position is mouse/zoom + item - min. For example, mouse (300,200) at zoom 2
        /// with item (120,80) and min (100,50) lands at (170,130), so the group's top-left corner
        /// sits under the cursor and relative offsets are kept.
        /// </summary>
        public void CopyDevices(
            double mouseX,
            double mouseY,
            double minX,
            double minY,
            double zoom)
        {
            if (SelectedItemsForCopy != null && SelectedItemsForCopy.Any())
            {
                // Keyed by the original device or load Id so the second pass can find each copy.
                IDictionary<int, BusDevice> idMapBuses = new Dictionary<int, BusDevice>();
                IDictionary<int, PowerDevice> idMapLoads = new Dictionary<int, PowerDevice>();
                // One topology line is created per paste and shared by every bus copy in it.
                var line = KnxTopologyManager.CreateLine(0);

                // Copy Devices, bus and power.
                foreach (var item in SelectedItemsForCopy)
                {
                    var targetX = mouseX / zoom + item.X - minX;
                    var targetY = mouseY / zoom + item.Y - minY;

                    var domain = GetTheDomainOfTheItem(targetX, targetY);

                    var productViewModel = item as ProductViewModel;
                    if (productViewModel?.Device != null)
                    {
                        // Copy Bus
                        //Debug Performances
                        Stopwatch sw = new Stopwatch();
                        sw.Start();
                        var copiedBus = DeviceHelper.CopyDevice(domain, productViewModel.Device, line, 1);
                        sw.Stop();
                        System.Console.WriteLine("== CopyKnxDevice takes {0} ms", sw.ElapsedMilliseconds);
                        //End Debug
                        if (copiedBus.BusType != BusType.VIRTUAL)
                        {
                            SModeDeviceDesigner.UpdateIA(copiedBus, 0);
                        }
                        DeviceDesigner.SetMap(copiedBus, targetX, targetY);
                        idMapBuses.Add(productViewModel.Device.Id, copiedBus);
                    }

                    // A product can carry both a bus device and a load; each is copied and placed
                    // at the same target.
                    if (productViewModel?.Load != null)
                    {
                        // Copy Power/Dimming
                        var copiedPower = DomainDesigner.CopyPowerDevice(domain, productViewModel.Load);
                        //MapDevice
                        DeviceDesigner.SetMap(copiedPower, targetX, targetY);

                        idMapLoads.Add(productViewModel.Load.Id, copiedPower);
                    }
                }

                // Create VM
                foreach (var item in SelectedItemsForCopy)
                {
                    // Paste Bus
                    var copiedProduct = item as ProductViewModel;
                    if (copiedProduct?.Device != null)
                    {
                        //Target of mouse with current position on floor and with zoom
                        var targetX = mouseX / zoom + item.X - minX;
                        var targetY = mouseY / zoom + item.Y - minY;
                        // Looks up the copy created in the first pass by the original device Id.
                        this.PasteBusDevice(copiedProduct, idMapBuses[copiedProduct.Device.Id], targetX, targetY);
                    }

                    // Paste Power/Load
                    if (copiedProduct?.Load != null)
                    {
                        //Target of mouse with current position on floor and with zoom
                        var targetX = mouseX / zoom + item.X - minX;
                        var targetY = mouseY / zoom + item.Y - minY;

                        this.PastePowerDevice(copiedProduct, idMapLoads[copiedProduct.Load.Id], targetX, targetY);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a Normal product around the new bus and takes its icon from the original device's
        /// catalog product. The icon is shrunk when zoomed out. The product is added to the
        /// selected floor, recorded in CopiedBuses for link recreation, and selected.
        /// </summary>
        private void PasteBusDevice(ProductViewModel copiedProduct, BusDevice bus, double x, double y)
        {
            // Create VM PRODUCT
            var pastedProduct = new ProductViewModel
            {
                NumberColumns = copiedProduct.NumberColumns,
                NumberRows = copiedProduct.NumberRows,
                Name = copiedProduct.Name,
                ProductId = copiedProduct.ProductId,
                Device = bus, // New bus
                Type = ProductType.Normal
            };

            if (copiedProduct.Device != null)
            {
                var newIcon = copiedProduct.Device.CatalogProduct.Icon;
                pastedProduct.IconRepresentation.IconSource = ProductImageHelper.LoadIcon(newIcon.ImageMedium, true);

                if (this.IsZoomOut)
                {
                    pastedProduct.IconRepresentation.Width = ProductIconRepresentation.XSmallWidth;
                    pastedProduct.IconRepresentation.Height = ProductIconRepresentation.XSmallHeight;
                }
                this.SelectedFloor.AddDeviceToMap(this.projectType, pastedProduct, x, y, this.IsZoomOut, this.IsEyeChecked, true);
                EventAggregator.Instance.Publish(new UpdateBomDevicesCountEventMessage());
                // The original device Id is kept so CreateLinksOnCopiedObjects can match the
                // original link's functions to the pasted channels.
                CopiedBuses.Add(new Tuple<ProductViewModel, int>(pastedProduct, copiedProduct.Device.Id));
            }

            // Pasted items become the selection, so the pasted group can be moved or deleted as a
            // whole.
            pastedProduct.IsSelected = true;
            SelectedFloor.SelectedItems.Add(pastedProduct);
        }

        /// <summary>
        /// Builds a NonKnxLoad product around the new power device. The load model is looked up in
        /// the library by ProductId, and the icon comes from the preset of the first channel type
        /// whose Id equals the load's PresetId. Unlike PasteBusDevice, this does not publish a
        /// bill-of-materials count event.
        /// </summary>
        private void PastePowerDevice(ProductViewModel copiedProduct, PowerDevice power, double x, double y)
        {
            // Create VM PRODUCT Load
            var pastedProduct = new ProductViewModel
            {
                NumberColumns = copiedProduct.NumberColumns,
                NumberRows = copiedProduct.NumberRows,
                Name = copiedProduct.Name,
                ProductId = copiedProduct.ProductId,
                LoadModel = LibraryManager.PowerProducts.FirstOrDefault(l => l.Id == copiedProduct.ProductId),
                Type = ProductType.NonKnxLoad,
                Load = power // New Power
            };

            if (copiedProduct.Load != null)
            {
                var newIcon = copiedProduct.Load.Product.Channels.First().Type.Presets.First(p => p.Id == copiedProduct.Load.PresetId).Icon;
                pastedProduct.IconRepresentation.IconSource = ProductImageHelper.LoadImage(newIcon.ImageMedium, true);

                if (this.IsZoomOut)
                {
                    pastedProduct.IconRepresentation.Width = ProductIconRepresentation.XSmallWidth;
                    pastedProduct.IconRepresentation.Height = ProductIconRepresentation.XSmallHeight;
                }
                this.SelectedFloor.AddDeviceToMap(this.projectType, pastedProduct, x, y, this.IsZoomOut, this.IsEyeChecked, true);
                CopiedLoads.Add(new Tuple<ProductViewModel, int>(pastedProduct, copiedProduct.Load.Id));
            }

            pastedProduct.IsSelected = true;
            SelectedFloor.SelectedItems.Add(pastedProduct);
        }

        /// <summary>
        /// Create all links for copied and pasted devices.
        /// </summary>
        public void CreateLinksOnCopiedObjects(double decalX, double decalY)
        {
            // Each gathered link other than a multifloor link is rebuilt from the pasted devices.
            // Its position is the original map point shifted by (decalX, decalY); for example, map
            // (40,25) with a shift of (100,0) gives (140,25).
            if (SelectedLinksForCopy != null && SelectedLinksForCopy.Any())
            {
                foreach (Tuple<Link, LinkMap> tuple in SelectedLinksForCopy)
                {
                    Link link = tuple.Item1;
                    // Do not copy multifloor links 
                    if (!link.LinkType.Equals(LinkType.knxMultiFloorLink))
                    {
                        LinkMap map = tuple.Item2;
                        var x = decalX + map.X;
                        var y = decalY + map.Y;

                        var copiedLink = new LinkViewModel
                        {
                            CanShow = !isEyechecked,
                            Opacity = SelectedFloor.SelectedLinkOpacityForFloor
                        };
                        // The core link is created on the floor up front; members, map and view
                        // model are attached only when the member check below passes.
                        var newCoreLink = LinkDesigner.CreateLink(SelectedFloor.Floor, "Link");
                        var listMembers = new List<object>();
                        foreach (IFunction function in link.GetFunctions())
                        {
                            // search for Bus Device
                            if (function is BusFunction)
                            {
                                foreach (Tuple<ProductViewModel, int> pasteBus in CopiedBuses)
                                {
                                    BusFunction busFunction = function as BusFunction;
                                    foreach (ChannelViewModel c in pasteBus.Item1.Channels)
                                    {
                                        // A pasted channel joins when its product was copied from
                                        // the function's device and its channel Id matches the
                                        // function's channel Id.
                                        if (pasteBus.Item2 == busFunction.Device.Id && c.Function.Channel.Id == busFunction.Channel.Id)
                                        {
                                            copiedLink.Members.Add(c);
                                            listMembers.Add(new BusLinkMember(c.BusFunction));
                                        }
                                    }
                                }
                                // Bus functions are never checked against pasted loads.
                                continue;
                            }
                            // Search for Load device
                            foreach (Tuple<ProductViewModel, int> pasteLoad in CopiedLoads)
                            {
                                // If id is same as object copy, the link is valid for that object
                                if (pasteLoad.Item2 == function.Id)
                                {
                                    ChannelViewModel memberChannel = pasteLoad.Item1.Channels.FirstOrDefault();
                                    if (memberChannel != null)
                                    {
                                        copiedLink.Members.Add(memberChannel);
                                        listMembers.Add(new PowerLinkMember(memberChannel.ParentDevice.Load));
                                    }
                                }
                            }
                        }

                        // A link is kept only if it has at least two members on at least two
                        // different products. Two channels of the same pasted product, for
                        // example, give no link.
                        if (copiedLink.Members.Count > 1)
                        {
                            ProductViewModel product = copiedLink.Members.First().ParentDevice;
                            if (copiedLink.Members.Any(member => member.ParentDevice != product))
                            {
                                foreach (var item in listMembers)
                                {
                                    LinkDesigner.AddConnectionMember(
                                        newCoreLink,
                                        item as AbstractLinkMember);
                                }

                                copiedLink.X = x;
                                copiedLink.Y = y;
                                // Full opacity replaces the floor opacity set when the view model
                                // was created.
                                copiedLink.Opacity = 100;
                                LinkDesigner.SetMap(newCoreLink, SelectedFloor.Floor, copiedLink.X, copiedLink.Y);
                                copiedLink.CoreLink = newCoreLink;
                                SelectedFloor.Links.Add(copiedLink);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Scenes

        private ICommand createScene;

        public ICommand CreateScene
        {
            get { return createScene ?? (createScene = new DelegateCommand(CreateSceneExecute, CreateSceneCanExecute)); }
        }

        private bool CreateSceneCanExecute()
        {
            // Scenes can be created only while a floor is selected, since floor templates and the
            // first-scene animation use it.
            return this.SelectedFloor != null;
        }

        /// <summary>
        /// Selecting the new scene in the catalog updates SelectedScene through
        /// SceneCatalog_PropertyChanged. This must happen before ManageSceneTemplate, because
        /// ApplySceneTemplate fills this.SelectedScene.
        /// </summary>
        private void CreateSceneExecute()
        {
            SceneInformation infoWin = new SceneInformation();
            SceneInformationViewModel vm = infoWin.DataContext as SceneInformationViewModel;
            ModalDialogWindow mdw = new ModalDialogWindow(Application.Current.MainWindow, infoWin, true, Resources_Design.titleCreateScene);
            vm.CloseModal = mdw.Close;
            mdw.ShowDialog(true);
            if (vm.ButtonResult == DialogButtonResult.Ok)
            {
                SceneViewModel s = this.AddNewScene(vm);
                this.sceneCatalog.SelectedCatalogItem = s;
                this.ManageSceneTemplate(vm);
                // The floor animation runs only when this is the first scene.
                if (this.Scenes.Count == 1)
                    SceneHelper.SceneAnimation(this.SelectedFloor, true);
            }
        }

        public void ManageSceneTemplate(SceneInformationViewModel sceneInfoViewModel)
        {
            // Takes the key of the template entry that matches the dialog's choice;
            // SceneTemplate.None applies nothing.
            SceneTemplate template = sceneInfoViewModel.Templates.FirstOrDefault(t => t.Key == sceneInfoViewModel.SelectedTemplate).Key;
            if (template != SceneTemplate.None)
                this.ApplySceneTemplate(template);
        }

        /// <summary>
        /// The core scene is created before the view model is added, so the catalog receives,
        /// through Scenes_CollectionChanged, a view model that already has its Scene.
        /// </summary>
        public SceneViewModel AddNewScene(SceneInformationViewModel sceneInfoViewModel)
        {
            var s = new SceneViewModel(sceneInfoViewModel.Name,
                                       sceneInfoViewModel.Description,
                                       sceneInfoViewModel.Categories);
            s.Scene = this.CreateCoreScene(sceneInfoViewModel);
            this.Scenes.Add(s);
            return s;
        }



        /// <summary>
        /// Building-wide templates get every floor and floor templates get only the selected floor.
        /// The trailing true means off or down, and false means on or up. The change event is
        /// raised for every template value, including those that do nothing.
        /// </summary>
        private void ApplySceneTemplate(SceneTemplate template)
        {
            switch (template)
            {
                case SceneTemplate.EnterBuilding:
                    SceneHelper.ApplyEnterBuildingTemplate(this.Floors.ToList(), this.SelectedScene, this.Scenes.ToList(), this.sceneCatalog);
                    break;
                case SceneTemplate.LeaveBuilding:
                    SceneHelper.ApplyLeaveBuildingTemplate(this.Floors.ToList(), this.SelectedScene, this.Scenes.ToList(), this.sceneCatalog);
                    break;
                case SceneTemplate.LightOffBuilding:
                    SceneHelper.ApplyLightBuildingTemplate(this.Floors.ToList(), this.SelectedScene, this.Scenes.ToList(), this.sceneCatalog, true);
                    break;
                case SceneTemplate.LightOnBuilding:
                    SceneHelper.ApplyLightBuildingTemplate(this.Floors.ToList(), this.SelectedScene, this.Scenes.ToList(), this.sceneCatalog, false);
                    break;
                case SceneTemplate.LightOffFloor:
                    SceneHelper.ApplyLightFloorTemplate(this.SelectedFloor, this.SelectedScene, this.Scenes.ToList(), this.sceneCatalog, true);
                    break;
                case SceneTemplate.LightOnFloor:
                    SceneHelper.ApplyLightFloorTemplate(this.SelectedFloor, this.SelectedScene, this.Scenes.ToList(), this.sceneCatalog, false);
                    break;
                case SceneTemplate.BlindDownBuilding:
                    SceneHelper.ApplyBlindBuildingTemplate(this.Floors.ToList(), this.SelectedScene, this.Scenes.ToList(), this.sceneCatalog, true);
                    break;
                case SceneTemplate.BlindUpBuilding:
                    SceneHelper.ApplyBlindBuildingTemplate(this.Floors.ToList(), this.SelectedScene, this.Scenes.ToList(), this.sceneCatalog, false);
                    break;
                case SceneTemplate.BlindDownFloor:
                    SceneHelper.ApplyBlindFloorTemplate(this.SelectedFloor, this.SelectedScene, this.Scenes.ToList(), this.sceneCatalog, true);
                    break;
                case SceneTemplate.BlindUpFloor:
                    SceneHelper.ApplyBlindFloorTemplate(this.SelectedFloor, this.SelectedScene, this.Scenes.ToList(), this.sceneCatalog, false);
                    break;
                default:
                    break;
            }
            this.NotifySceneParamChanged?.Invoke(this, new EventArgs());
        }

        // The Scene need a unique number
        private Welsaria.Omega.Core.Model.Scene CreateCoreScene(SceneInformationViewModel sceneInfoViewModel)
        {
            // Persists the name, description and categories, applies the engine, and then assigns
            // a scene number that is not yet used in the installation.
            var scene = SceneDesigner.CreateScene(this.installation, sceneInfoViewModel.Name);
            scene.Description = sceneInfoViewModel.Description;
            scene.Categories = sceneInfoViewModel.Categories.ToArray();
            SceneDesigner.ModifyScene(scene);
            SceneDesigner.ApplyKnxEngine(scene);

            var knxSceneEngine = SceneDesigner.CreateEngine(scene);
            knxSceneEngine.SetNumber(KnxSceneEngine.GetUnusedSceneNumber(this.installation));

            return scene;
        }

        /// <summary>
        /// Rebuilds a view model for every installation scene. Bus functions are matched to a
        /// product by device Id and to a channel by function Id; that channel is marked IsInScene
        /// and added to the scene's members. Power functions are matched by load Id and use the
        /// product's first channel. Each scene view model is added to Scenes, which also adds it to
        /// SceneCatalog.
        /// </summary>
        private void InitScenes()
        {
            foreach (Welsaria.Omega.Core.Model.Scene scene in this.installation.GetScenes())
            {
                var sceneVM = new SceneViewModel(scene.Name, scene.Description, scene.Categories.ToList());
                sceneVM.Scene = scene;
                foreach (var function in scene.Link.GetFunctions())
                {
                    AbstractDevice d = function.GetDevice();
                    foreach (var product in GetAllProducts())
                    {
                        if (d is BusDevice && product.Device != null && product.Device.Id == d.Id)
                        {
                            // because of bug on SceneParam, find from function
                            var c = product.Channels.FirstOrDefault(ch => ch.Function.Id == function.Id);
                            if (c != null)
                            {
                                c.IsInScene = true;
                                sceneVM.Members.Add(c);
                            }
                        }
                        if (d is PowerDevice && product.Load != null && product.Load.Id == d.Id)
                        {
                            var c = product.Channels.FirstOrDefault();
                            c.IsInScene = true;
                            sceneVM.Members.Add(c);
                        }
                    }
                }
                this.Scenes.Add(sceneVM);
            }
        }

        private ICommand deleteScene;

        public ICommand DeleteScene
        {
            get { return deleteScene ?? (deleteScene = new DelegateCommand<CatalogProductViewModel>(DeleteSceneExecute)); }
        }

        private void DeleteSceneExecute(CatalogProductViewModel obj)
        {
            // Only scene items can be deleted here; any other catalog item is ignored.
            if (!(obj is SceneViewModel scene))
                return;

            if (ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, string.Format(Resources_Design.msgConfirmDeleteScene, scene.Name), true, Resources_Design.titleDeleteScene, DialogButtons.YesNo, DialogIcon.Warning) == DialogButtonResult.Yes)
            {
                this.CheckAndRemoveScene(scene);
            }
        }

        /// <summary>
        /// Iterates a copy of the members because each CheckAndAddOrRemoveChannelToScene call,
        /// which works against SelectedScene, can change scene.Members. The core scene is then
        /// deleted, the view model removed (which also updates the catalog), and compatibility
        /// checked again.
        /// </summary>
        public void CheckAndRemoveScene(SceneViewModel scene)
        {
            foreach (var member in new List<ChannelViewModel>(scene.Members))
            {
                this.CheckAndAddOrRemoveChannelToScene(member);
            }
            SceneDesigner.DeleteScene(this.installation, scene.Scene);
            this.Scenes.Remove(scene);
            this.CheckSceneCompatibility();
        }

        private ICommand editScene;

        public ICommand EditScene
        {
            get { return editScene ?? (editScene = new DelegateCommand<CatalogProductViewModel>(EditSceneExecute)); }
        }

        /// <summary>
        /// After the user confirms, the scene is looked up again in Scenes by core Scene Id. The
        /// new name is written to Name, Model and Label, and the description to Description and
        /// SmallLabel, before the core scene and the catalog entry are updated.
        /// </summary>
        private void EditSceneExecute(CatalogProductViewModel obj)
        {
            if (obj == null)
                return;

            var sceneVm = obj as SceneViewModel;
            var editInfo = new SceneInformation(sceneVm);

            if (editInfo.DataContext is SceneInformationViewModel vm)
            {
                var editWindow = new ModalDialogWindow(
                    Application.Current.MainWindow,
                    editInfo, true, Resources_Design.titleEditScene);
                vm.CloseModal = editWindow.Close;
                editWindow.ShowDialog(true);

                if (vm.ButtonResult == DialogButtonResult.Ok)
                {
                    var tempcoreScene = sceneVm.Scene;
                    sceneVm = this.Scenes.FirstOrDefault(x => x.Scene.Id == tempcoreScene.Id);
                    sceneVm.Name = vm.Name;
                    sceneVm.Model = vm.Name;
                    sceneVm.Label = vm.Name;
                    sceneVm.Description = vm.Description;
                    sceneVm.SmallLabel = vm.Description;
                    sceneVm.Categories = vm.Categories;
                    sceneVm.Scene = this.EditCoreScene(vm, tempcoreScene);
                    //Update catalog
                    sceneCatalog.UpdateScene(sceneVm);
                }
            }
        }

        /// <summary>
        /// Updates and persists the core scene's texts and reapplies the engine; the scene number
        /// set at creation is left unchanged.
        /// </summary>
        private Welsaria.Omega.Core.Model.Scene EditCoreScene(SceneInformationViewModel sceneInfoViewModel, Welsaria.Omega.Core.Model.Scene scene)
        {
            scene.Name = sceneInfoViewModel.Name;
            scene.Description = sceneInfoViewModel.Description;
            scene.Categories = sceneInfoViewModel.Categories.ToArray();
            SceneDesigner.ModifyScene(scene);
            SceneDesigner.ApplyKnxEngine(scene);
            return scene;
        }

        private ICommand deleteMember;

        public ICommand DeleteMember
        {
            get { return deleteMember ?? (deleteMember = new DelegateCommand<SceneParameters>(DeleteMemberExecute)); }
        }

        private void DeleteMemberExecute(SceneParameters obj)
        {
            // A null parameter row is ignored; otherwise its member channel goes through the same
            // add-or-remove toggle used elsewhere.
            if (obj != null)
            {
                ChannelViewModel channel = obj.Member;
                this.CheckAndAddOrRemoveChannelToScene(channel);
            }
        }

        public void CheckSceneCompatibility()
        {
            // Checks against the selected scene, all scenes and all floors, and updates the
            // catalog.
            SceneHelper.CheckSceneCompatibility(this.SelectedScene, this.Scenes.ToList(), this.Floors.ToList(), this.SceneCatalog);
        }

        public void CheckAndAddOrRemoveChannelToScene(ChannelViewModel channel)
        {
            SceneHelper.CheckAndAddOrRemoveChannelToScene(channel, this.SelectedScene, this.Scenes.ToList(), this.SelectedFloor, this.SceneCatalog);
        }

        public void ApplyScenes()
        {
            // Applies every scene of the installation in one call.
            SceneDesigner.ApplyScenes(this.installation);
        }
        #endregion

        #region Link Filters

        public ObservableCollection<LinkCategoryViewModel> LinkFilterCategories { get; private set; }

        public IEnumerable<string> SelectedLinkFilterCategoriesIds { get; private set; }

        /// <summary>
        /// Joins the checked category Ids after the label. For example, Ids "a" and "b" give the
        /// label text followed by " a b". The string is empty until Filtering has run once.
        /// </summary>
        public string SelectedLinkFilterString
        {
            get
            {
                if (this.SelectedLinkFilterCategoriesIds != null)
                {
                    return Resources_Design.txtActivatedFilters + " " + string.Join(" ", this.SelectedLinkFilterCategoriesIds);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Restores the stored filter state: categories whose Id is in the blob are checked and all
        /// others are unchecked. If the blob is missing or there are no categories, nothing
        /// changes.
        /// </summary>
        public void SelectFilterFromBlob()
        {
            IEnumerable<string> listOfFilters = (IEnumerable<string>)ProjectManagerService.GetBlob<IEnumerable<string>>(installation, BlobIdentifiers.GetLinkFilterBlobId());
            // If not data or selected filters null abort
            if (listOfFilters != null && this.LinkFilterCategories != null)
            {
                foreach (LinkCategoryViewModel category in this.LinkFilterCategories)
                {
                    if (listOfFilters.Contains(category.CategoryId))
                    {
                        category.IsChecked = true;
                    }
                    else
                    {
                        category.IsChecked = false;
                    }
                }
                // Filtering runs only after every category has its restored state.
                Filtering();
            }
        }

        // When a category is checked or not
        public void CategoriesChanged()
        {
            // If not categories abort
            if (this.LinkFilterCategories != null)
            {
                // Filters before notifying and saving, so the label and the stored blob both use
                // the Ids just computed.
                Filtering();
                OnPropertyChanged(nameof(SelectedLinkFilterString));
                // Save this categories
                ProjectManagerService.SaveBlob(installation, BlobIdentifiers.GetLinkFilterBlobId(), this.SelectedLinkFilterCategoriesIds);
            }
        }

        public void Filtering()
        {
            if (this.LinkFilterCategories != null)
            {
                // Get the ID from category from Checked catgories to compare with link categories
                this.SelectedLinkFilterCategoriesIds = this.LinkFilterCategories.Where(c => c.IsChecked).Select(c => c.CategoryId);

                // Check links to show
                this.FilterLinks(this.SelectedLinkFilterCategoriesIds);
            }
        }

        /// <summary>
        /// Works in three steps, and the order matters. First every channel of every product is
        /// hidden. Then each floor's links decide which of their channels to show. Last, each
        /// product filters its own channels, so a channel still used by a visible link stays shown.
        /// </summary>
        public void FilterLinks(IEnumerable<string> selectedFiltersIds)
        {
            // Put every channel of every products to CanShow = false
            this.GetAllProducts().ToList().ForEach(p => p.Channels.ToList().ForEach(c => c.CanShow = false));
            // Passe through each floor to set the right CanShow attribute to each channel
            foreach (FloorViewModel floor in this.floors)
            {
                floor.Links.ToList().ForEach(l => l.FilterLink(selectedFiltersIds));
            }
            // After links Filtering see if there are one left that is on  the channel, channel has to stay in the link
            this.GetAllProducts().ToList().ForEach(p => p.FilterChannel(selectedFiltersIds));
        }

        public void GetEveryLinkFilterCategory()
        {
            if (LinkFilterCategories == null)
            {
                LinkFilterCategories = new ObservableCollection<LinkCategoryViewModel>();
            }
            // Find every business category in power Products from the Library
            foreach (string value in LibraryManager.PowerProducts.SelectMany(p => p.Channels).Select(c => c.Type).Distinct().SelectMany(ct => ct.Attributes).Where(a => a.Id == "business-category").Select(a => a.Value).Distinct())
            {
                AddLinkCat(value, value);
            }
            // "other" is always added last as its own category Id, shown with the localised label.
            AddLinkCat(Resources_Design.txtLinkCategoryOther, "other");
        }

        private void AddLinkCat(string cat, string catId)
        {
            // Display text and Id are separate: library categories use the same value for both,
            // while the "other" entry uses a localised label.
            LinkCategoryViewModel linkCatVm = new LinkCategoryViewModel(cat, catId);
            LinkFilterCategories.Add(linkCatVm);
        }
        #endregion
    }
}
