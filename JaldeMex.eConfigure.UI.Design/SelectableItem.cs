using System.Windows;

namespace JaldeMex.Omega.UI.Design
{
    /// <summary>
    /// Base for items drawn on a canvas: selection, edit flag, position and display size all raise
    /// change notifications for bindings.
    /// </summary>
    public abstract class SelectableItem : JaldeMex.Omega.Common.Toolkit.NotifyPropertyChangedBase
    {
        #region private attributes
        private bool isSelected;
        private bool canEdit;
        private double y;
        private double x;
        private double displayWidth;
        private double displayHeight;
        #endregion

        #region Public Attributes
        /// <summary>
        /// Return if the item is selected
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                // Notifies only on a real change, so setting the same value raises no event.
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Is the item can be edited
        /// </summary>
        public bool CanEdit
        {
            get { return canEdit; }
            set
            {
                // Unlike IsSelected, this raises a notification on every set, even when the value
                // is unchanged. DisplayWidth and DisplayHeight behave the same way.
                canEdit = value;
                this.OnPropertyChanged("CanEdit");
            }
        }

        
        /// <summary>
        /// Get /Set the x position of the item
        /// </summary>
        public double X
        {
            get
            {
                return this.x;
            }
            set
            {
                if (this.x != value)
                {
                    // OnXYChanged runs before the new value is stored, so an override still reads
                    // the old X. It fires only when the value actually changes.
                    OnXYChanged();
                    this.x = value;
                    this.OnPropertyChanged("X");
                }
            }
        }

        /// <summary>
        /// Get /Set the y position of the item
        /// </summary>
        public double Y
        {
            get
            {
                return this.y;
            }
            set
            {
                if (this.y != value)
                {
                    // Same order as X: the hook sees the old Y.
                    OnXYChanged();
                    this.y = value;
                    this.OnPropertyChanged("Y");
                }
            }
        }

        /// <summary>
        /// the width of the item on the canvas
        /// </summary>
        public double DisplayWidth
        {
            get { return displayWidth; }
            set
            {
                displayWidth = value;
                this.OnPropertyChanged("DisplayWidth");
            }
        }

        /// <summary>
        /// the height of the item on the canvas
        /// </summary>
        public double DisplayHeight
        {
            get { return displayHeight; }
            set
            {
                displayHeight = value;
                this.OnPropertyChanged("DisplayHeight");
            }
        }

        #endregion

        #region Constructors
        protected SelectableItem()
        {   
        }

        #endregion

        #region Protected functions

        /// <summary>
        /// Hook for derived classes. It is called before X or Y takes its new value.
        /// </summary>
        protected virtual void OnXYChanged()
        {
        }

        #endregion
    }
}
