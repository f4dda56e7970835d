/*
 * Presents one saved solution as an entry in the catalog. The constructor copies name,
 * description, date, images and a bounding-box size from the SolutionToSerialize, and builds a
 * text list of its devices. The ghost rectangle starts at the unscaled bounding-box size, and
 * ComputeGhostSize rescales it for zoom. Three lazily created commands act on the solution file.
 * Delete and edit go through JSONfileHelper with the solution Id and then ask the owning
 * SolutionCatalogViewModel to reload its products, while export writes the solution as JSON to a
 * path the user picks.
 */
using System;
using System.Windows.Input;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.AppSettings;
using ConfigSettings = JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using Microsoft.Win32;
using System.IO;
using Newtonsoft.Json;
using NLog;
using System.Windows;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Modules.Import;
using JaldeMex.Omega.UI.Design.Resources;
using JaldeMex.Omega.UI.Design.Catalog.CatalogFilter;

namespace JaldeMex.Omega.UI.Design.Solution
{
    internal class SolutionCatalogProductViewModel : CatalogProductViewModel
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Bounding-box size of the stored items in unscaled units; both stay 0 when the solution
        /// has no items.
        /// </summary>
        private readonly double solutionHeight;

        private readonly double solutionWidth;

        private ICommand deleteSolution;

        private ICommand editSolution;

        private ICommand exportSolution;

        /// <summary>
        /// The Solution to show.
        /// </summary>
        public SolutionToSerialize Solution { get; set; }

        /// <summary>
        /// Holds one "Name: product" line per bus device, then one per power device; it stays null
        /// when the solution has no items.
        /// </summary>
        public override string ProductList { get; }

        public SolutionCatalogViewModel SolutionCatalogVM { get; }

        public override bool IsZallanex { get; }

        /// <summary>
        /// The solution buttons are enabled only while a design view model exists and it is in
        /// design mode.
        /// </summary>
        public override bool SolutionButtonsEnabled => this.SolutionCatalogVM.DesignViewModel != null && this.SolutionCatalogVM.DesignViewModel.ApplicationMode == ConfigSettings.ApplicationMode.DESIGNMODE;

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="_solution">Solution to show</param>
        public SolutionCatalogProductViewModel(SolutionToSerialize _solution, SolutionCatalogViewModel solCatalogVM)
        {
            Solution = _solution;
            this.SolutionCatalogVM = solCatalogVM;
            this.Label = this.Model = _solution.Name;
            this.Description = _solution.Description ?? string.Empty;
            this.SmallLabel = this.Description;
            // Zallanex solutions cannot be deleted by the delete command, and they get their own
            // fallback icon.
            this.IsZallanex = _solution.IsZallanexSolution;

            if (_solution.ItemsToSave != null)
            {
                // For example, items spanning X 100..300 and Y 50..150 give a ghost 200 wide and
                // 100 high.
                this.solutionHeight = _solution.ItemsToSave.MaxY - _solution.ItemsToSave.MinY;
                this.solutionWidth = _solution.ItemsToSave.MaxX - _solution.ItemsToSave.MinX;
                this.GhostRectHeight = this.solutionHeight;
                this.GhostRectWidth = this.solutionWidth;
            }

            this.DateOfCreation = _solution.Date;
            this.IsSolution = true;
            if (_solution.ImageForSerialization != null)
            {
                this.Image = Import.StringToImage(_solution.ImageForSerialization);
            }

            if (_solution.IconForSerialization != null)
            {
                this.IconMediumSource = Import.StringToImage(_solution.IconForSerialization);
            }
            else
            {
                // Without a stored icon, a stock solutions image chosen by IsZallanex is used.
                this.IconMediumSource = (System.Windows.Media.Imaging.BitmapSource)ProductImageHelper.GetSolutionsImage(this.IsZallanex);
            }

            this.IconDisplaySize = ProductImageHelper.CatalogIconDisplaySize;

            if (_solution.ItemsToSave != null)
            {
                foreach (var b in _solution.ItemsToSave.BusDevices)
                {
                    // Prefers CatalogProductID. Power-device snapshots built by SDevice leave it
                    // null, so they fall back to ProductId.
                    string product = b.CatalogProductID != null ? b.CatalogProductID : b.ProductId;
                    ProductList += b.Name + ": " + product + "\n"; 
                }

                foreach (var p in _solution.ItemsToSave.PowerDevices)
                {
                    string product = p.CatalogProductID != null ? p.CatalogProductID : p.ProductId;
                    ProductList += p.Name + ": " + product + "\n";
                }
            }
        }

        /// <summary>
        /// This method compute the size of the solution, depending on zoom level.
        /// </summary>
        /// <param name="zoom"></param>
        public void ComputeGhostSize(double zoom)
        {
            // Scales the stored size by the zoom. For example, 200 by 100 at zoom 0.5 gives 100 by
            // 50, and zoom 1 gives back the unscaled size.
            this.GhostRectHeight = this.solutionHeight * zoom;
            this.GhostRectWidth = this.solutionWidth * zoom;
        }

        /// <summary>
        /// Button to delete solution file.
        /// </summary>
        public ICommand DeleteSolution => deleteSolution ?? (deleteSolution = new DelegateCommand(DeleteSolutionExecute));

        private void DeleteSolutionExecute()
        {
            // Only solutions with an Id that are not Zallanex solutions can be deleted, and
            // nothing happens unless the user confirms with OK.
            if (Solution != null && Solution.Id != null && !Solution.IsZallanexSolution)
            {
                if (ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.deleteSolution, true, Resources_Design.titleDeleteSolution, DialogButtons.OKCancel, DialogIcon.Question) == DialogButtonResult.OK)
                {
                    try
                    {
                        // DeleteFile reports success as a bool, and the catalog is reloaded only
                        // on success so the deleted entry disappears. An exception is logged and
                        // shown in an error dialog instead.
                        var result = JSONfileHelper.DeleteFile(Solution.Id);
                        if (result && this.SolutionCatalogVM != null)
                        {
                            SolutionCatalogVM.InitializeProducts();
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex, "Error while deleting solution id {0}.\n{1}", Solution.Id, ex);
                        ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgErrorDeletingSolution, true, Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Command to edit the solution.
        /// </summary>
        public ICommand EditSolution => editSolution ?? (editSolution = new DelegateCommand<SolutionCatalogViewModel>(EditSolutionExecute));

        private void EditSolutionExecute(SolutionCatalogViewModel solCatalog)
        {
            if (Solution.Id != null)
            {
                try
                {
                    // Item1 is the stored solution and Item2 the file name it came from; that file
                    // name is reused so the edit overwrites the same file.
                    var solutionAndFileName = JSONfileHelper.RetrieveSolutionFromFile(Solution.Id);
                    var solutionInfo = new SolutionInformation(solutionAndFileName.Item1);

                    var modal = new ModalDialogWindow(Application.Current.MainWindow, solutionInfo, true, Resources_Design.titleEditSolution, DialogButtons.None);
                    // The dialog has no buttons of its own, so the information view model closes
                    // the window through this delegate and records its ButtonResult.
                    solutionInfo.ViewModel.CloseModal = modal.Close;
                    modal.ShowDialog(true);

                    if (solutionInfo.ViewModel.ButtonResult == DialogButtonResult.OK)
                    {
                        // The rewritten solution keeps the current Id through the id-preserving
                        // SolutionToSerialize constructor.
                        JSONfileHelper.EditExistingFile(new SolutionToSerialize(solutionInfo.ViewModel, Solution.Id), solutionAndFileName.Item2);
                        if (this.SolutionCatalogVM != null)
                        {
                            this.SolutionCatalogVM.InitializeProducts();
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Error while editing solution.\n{0}", ex);
                    ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgErrorEditingSolution, true, Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error);
                }  
            }
        }

        /// <summary>
        /// Command to export the solution in a Sls file.
        /// </summary>
        public ICommand ExportSolution => exportSolution ?? (exportSolution = new DelegateCommand(ExportSolutionExecute));

        private void ExportSolutionExecute()
        {

            var sdf = new SaveFileDialog
            {
                RestoreDirectory = true,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Title = Resources_Design.txtSaveSolution,
                Filter = Resources_Design.txtSolutionFiles + " |*.Sls;"
            };
            sdf.ShowDialog();
            // An empty FileName means the user cancelled the dialog.
            if (sdf.FileName != "")
            {
                try
                {
                    // ReferenceLoopHandling.Ignore makes Json.NET skip properties that loop back
                    // to an object already being serialized, instead of throwing. Any failure
                    // while serializing or writing is logged and shown in an error dialog.
                    var json = JsonConvert.SerializeObject(Solution, Formatting.None, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });

                    // StreamWriter opened on a path replaces any existing file there.
                    StreamWriter writer = new StreamWriter(sdf.FileName);
                    writer.WriteLine(json);
                    writer.Close();
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Error while exporting the solution.\n{0}", ex);
                    ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgErrorExportingSolution, true, Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error);
                }
            }
        }
    }
}
