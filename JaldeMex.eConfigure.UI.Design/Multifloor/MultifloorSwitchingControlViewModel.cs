using JaldeMex.Omega.Common.Toolkit;
using static NLog.LogManager;
using NLog;
using JaldeMex.Omega.UI.Design.Domains;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;

namespace JaldeMex.Omega.UI.Design.Multifloor
{
    /// <summary>
    /// The main view model of the switching control dialog used in the multi-floor project.
    /// </summary>
    /// <seealso cref="NotifyPropertyChangedBase"/>
    public class MultifloorSwitchingControlViewModel : NotifyPropertyChangedBase
    {
        #region FIELDS

        /// <summary>
        /// The logger.
        /// </summary>
        private static Logger logger = GetCurrentClassLogger();

        private IReadOnlyCollection<FloorViewModel> floors;
        private FloorViewModel selectedFloor;
        private ICommand ok;
        private ICommand cancel;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the currently selected floor.
        /// </summary>
        /// <seealso cref="Domains.FloorViewModel"/>
        public FloorViewModel SelectedFloor
        {
            get
            {
                return this.selectedFloor;
            }

            set
            {
                this.selectedFloor = value;
                this.OnPropertyChanged(nameof(this.SelectedFloor));
            }
        }

        /// <summary>
        /// Gets all available floors to select in the dropdown menu.
        /// </summary>
        public IReadOnlyCollection<FloorViewModel> Floors
        {
            get { return this.floors; }
        }

        public ICommand Ok => this.ok ?? (this.ok = new DelegateCommand(this.OkExecute));

        public ICommand Cancel => this.cancel ?? (this.cancel = new DelegateCommand(this.CancelExecute));

        /// <summary>
        /// Gets or sets what option the user has picked to close the modal.
        /// </summary>
        public DialogResult ButtonResult { get; set; }

        /// <summary>
        /// Gets or sets the action when the modal closes.
        /// </summary>
        public System.Action CloseModal { get; set; }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the <see cref="MultifloorSwitchingControlViewModel"/> class.
        /// </summary>
        /// <param name="design">
        /// The design view model instance.
        /// </param>
        public MultifloorSwitchingControlViewModel(DesignViewModel design)
        {
            this.floors = design.Floors.Where(f => f != design.SelectedFloor).ToList();
            this.SelectedFloor = this.floors.First();
            this.ButtonResult = DialogResult.Cancel;
        }
        #endregion

        #region METHODS

        private void OkExecute()
        {
            this.ButtonResult = DialogResult.Ok;
            this.CloseModal();
        }

        private void CancelExecute()
        {
            this.ButtonResult = DialogResult.Cancel;
            this.CloseModal();
        }

        #endregion
    }
}
