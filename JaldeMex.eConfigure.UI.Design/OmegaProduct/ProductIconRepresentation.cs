/*
 * Holds the state of one product icon in a grid: its image, cell, span, size, opacity, shadow,
 * selection and owning device. Each setter stores and announces a value only when it differs from
 * the current one. Setting a new IconSource also resets Width and Height to the normal 21 by 21
 * size, so any other size must be set after the icon.
 */
using System.Windows.Media;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.UI.Design.OmegaProduct
{
    public class ProductIconRepresentation : NotifyPropertyChangedBase
    {
        private ImageSource iconSource;
        private int row;
        private int col;
        private int rowSpan;
        private int colSpan;
        private bool isSelected;
        /// <summary>
        /// Fully opaque until changed; the other numeric fields start at 0.
        /// </summary>
        private double imageOpacity = 1.0;
        private int shadow;
        private double width;
        private double height;

        /// <summary>
        /// The 16-pixel extra-small size is not applied anywhere in this type; callers set it
        /// through Width and Height.
        /// </summary>
        public const double XSmallWidth = 16;
        public const double XSmallHeight = 16;
        public const double XNormalWidth = 21;
        public const double XNormalHeight = 21;

        public double Width { get { return width; } set { if (value != width) { width = value; OnPropertyChanged("Width"); } } }
        public double Height { get { return height; } set { if (value != height) { height = value; OnPropertyChanged("Height"); } } }
        public double ImageOpacity
        {
            get { return imageOpacity; }
            set { if (value != imageOpacity) { imageOpacity = value; OnPropertyChanged("ImageOpacity"); } }
        }
        public int Shadow { get { return shadow; } set { if (value != shadow) { shadow = value; OnPropertyChanged("Shadow"); } } }

        private ProductViewModel parentdevice;
        public ProductViewModel Parentdevice
        {
            get
            {
                return this.parentdevice;
            }
            set
            {
                if (value != this.parentdevice)
                {
                    this.parentdevice = value;
                    this.OnPropertyChanged("Parentdevice");
                }
            }
        }

        public ImageSource IconSource
        {
            get
            {
                return this.iconSource;
            }
            set
            {
                if (value != this.iconSource)
                {
                    this.iconSource = value;
                    this.OnPropertyChanged("IconSource");
                    // Runs only when the image actually changes, so assigning the same source
                    // again keeps any custom size.
                    Width = XNormalWidth;
                    Height = XNormalHeight;
                }
            }
        }

        public int Row
        {
            get
            {
                return this.row;
            }
            set
            {
                if (value != this.row)
                {
                    this.row = value;
                    this.OnPropertyChanged("Row");
                }
            }
        }

        public int Col
        {
            get
            {
                return this.col;
            }
            set
            {
                if (value != this.col)
                {
                    this.col = value;
                    this.OnPropertyChanged("Col");
                }
            }
        }

        public int RowSpan
        {
            get
            {
                return this.rowSpan;
            }
            set
            {
                if (value != this.rowSpan)
                {
                    this.rowSpan = value;
                    this.OnPropertyChanged("RowSpan");
                }
            }
        }

        public int ColSpan
        {
            get
            {
                return this.colSpan;
            }
            set
            {
                if (value != this.colSpan)
                {
                    this.colSpan = value;
                    this.OnPropertyChanged("ColSpan");
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                if (value != this.isSelected)
                {
                    this.isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }
    }
}
