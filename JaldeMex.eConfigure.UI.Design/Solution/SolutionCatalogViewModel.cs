/*
 * Lists saved solutions as catalog products and reloads them when the parent design view model
 * raises its solutions-updated event, or after the user imports an Sls file through a file dialog.
 * Each reload clears Products, builds one product view model per loaded solution, copies them into
 * AllProducts, then reapplies the stored zoom so every product's ghost size matches it. The zoom
 * field is the shared state: SetZoom stores it and both reload paths reuse it. Filters come from
 * solution-specific combo and checkbox lists supplied by a helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.AppSettings;
using Welsaria.Omega.Core.Model;
using NLog;
using JaldeMex.Omega.UI.Design.Catalog.CatalogFilter;
using JaldeMex.Omega.UI.Design.Resources;
using Microsoft.Win32;


namespace JaldeMex.Omega.UI.Design.Solution
{
    /// <summary>
    /// Solution Catalog's ViewModel.
    /// </summary>
    /// <seealso cref="JaldeMex.Omega.Common.Controls.Catalog.CatalogViewModel" />
    public class SolutionCatalogViewModel : CatalogViewModel
    { 
        /// <summary>
        /// Created on the first read of ImportSolution, so later reads return the same command
        /// instance.
        /// </summary>
        private ICommand importSolution;

        /// <summary>
        /// Command that launch an Openfiledialog to select a Sls file and import it in the catalog.
        /// </summary>
        public ICommand ImportSolution => importSolution ?? (importSolution = new DelegateCommand(ImportSolutionExecute));

        private void ImportSolutionExecute()
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    RestoreDirectory = true,
                    InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    Title = Resources_Design.txtImportASolution,
                    Filter = Resources_Design.txtSolutionFiles + " |*.Sls;"
                };

                // A cancelled dialog leaves FileName empty, so the check below decides whether to
                // import and the dialog result is ignored.
                openFileDialog.ShowDialog();

                if (openFileDialog.FileName != "")
                {
                    // The file is loaded first, then the catalog is rebuilt from the directory,
                    // and only then is the zoom reapplied, because SetZoom walks AllProducts,
                    // which the rebuild replaces.
                    JSONfileHelper.LoadSolutionFromFile(openFileDialog.FileName);
                    this.InitializeProducts();
                    this.SetZoom(this.zoom);
                }
            }
            catch (Exception ex)
            {
                // A failure in the dialog, the load or the rebuild is logged and shown to the user
                // as an error dialog instead of propagating.
                logger.Error(ex, "Error while importing solution.\n{0}", ex);
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.msgErrorImportingSolution, true, Resources_Design.errorModalTitle, DialogButtons.OK, DialogIcon.Error);
            }

        }

        /// <summary>
        /// DesignViewModel that create this object.
        /// </summary>
        public DesignViewModel DesignViewModel { get; set; }

        /// <summary>
        /// Starts at 1 until the constructor calls SetZoom, and is kept so that products created by
        /// a later reload can be sized.
        /// </summary>
        private double zoom = 1;

        /// <summary>
        /// Initializes a new instance of SolutionCatalogViewModel.
        /// </summary>
        public SolutionCatalogViewModel(Installation installation, DesignViewModel parent, double zoom) : base(installation)
        {
            this.DesignViewModel = parent;
            // Ties refreshing the catalog to the parent's event, so products are rebuilt whenever
            // the parent reports changed solutions.
            parent.SolutionsUpdated += this.OnSolutionsUpdated;
            this.SetZoom(zoom);
        }

        private void OnSolutionsUpdated(object sender, EventArgs e)
        {
            this.InitializeProducts();
            this.SetZoom(this.zoom);
        }

        /// <summary>
        /// Initialize method of solutions catalog.
        /// </summary>
        public override void InitializeProducts()
        {
            // Cleared first so repeated calls do not add duplicate entries.
            base.Products.Clear();

            List<SolutionToSerialize> solutions = JSONfileHelper.LoadSolutionsFromDirectory();

            // When the helper returns null, Products stays empty and AllProducts is not
            // reassigned.
            if (solutions != null)
            {
                foreach (SolutionToSerialize sol in solutions)
                {
                    SolutionCatalogProductViewModel prodVm = new SolutionCatalogProductViewModel(sol, this);
                    base.Products.Add(prodVm);
                }

                // A separate list, so later changes to Products do not alter what SetZoom
                // iterates.
                this.AllProducts = base.Products.ToList();
            }
        }

        /// <summary>
        /// Reset the ghostRectangle of solutions whenever zoom has changed.
        /// </summary>
        /// <param name="value"></param>
        public void SetZoom(double value)
        {
            this.zoom = value;
            // The cast holds for lists built by InitializeProducts; with value 1.5, each product
            // recomputes its ghost size for 1.5.
            foreach (var sol in this.AllProducts)
            {
                ((SolutionCatalogProductViewModel)sol).ComputeGhostSize(value);
            }
        }

        /// <summary>
        /// Initialize the filters of solution catalog.
        /// </summary>
        protected override void InitializeFilters()
        {
            // Replaces the base filter set with the solution catalog's own combo and checkbox
            // filters.
            this.ComboFilters = CatalogFilterHelper.GetCatalogSolutionComboFilters();
            this.CheckboxFilters = CatalogFilterHelper.GetCatalogSolutionCheckboxFilters();
        }

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
    }
}
