using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using JaldeMex.Omega.Common.Toolkit;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;

namespace JaldeMex.Omega.Common.Controls.Catalog
{
    /// <summary>
    /// A product shown in a catalog: a device (<see cref="DeviceModel"/>) or a load (<see cref="LoadModel"/>),
    /// or a solution or a scene set up by the derived classes.
    /// </summary>
    public class CatalogProductViewModel : NotifyPropertyChangedBase
    {
        #region variable declarations
        private string label;
        private string model;
        private string smallLabel;
        private string description;
        // Images are kept as object so that the view model loads without WPF (tests); the icon of a catalog product is read when first shown.
        private object iconMediumSource;
        private object image;
        private double iconDisplaySize;
        private double ghostRectHeight;
        private double ghostRectWidth;
        #endregion

        #region constructors
        /// <summary>
        /// Empty product, filled by the derived class (solution, scene, third party device).
        /// </summary>
        public CatalogProductViewModel()
        {
        }

        /// <summary>
        /// Device of the catalog.
        /// </summary>
        /// <param name="product">The catalog product.</param>
        public CatalogProductViewModel(CatalogProduct product)
        {
            DeviceModel = product;
            if (product != null)
            {
                Describe(LocalizationManager.Label(product), product.Model, LocalizationManager.ShortLabel(product),
                         LocalizationManager.Description(product), product.Product);
            }
        }

        /// <summary>
        /// Load (power product) of the catalog.
        /// </summary>
        /// <param name="product">The power product.</param>
        public CatalogProductViewModel(Product product)
        {
            LoadModel = product;
            if (product != null)
            {
                Describe(LocalizationManager.Label(product), product.CatalogEntries.FirstOrDefault()?.Model, LocalizationManager.ShortLabel(product),
                         LocalizationManager.Description(product), product);
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// The device of the catalog (null for a load).
        /// </summary>
        public CatalogProduct DeviceModel { get; set; }

        /// <summary>
        /// The load of the catalog (null for a device).
        /// </summary>
        public Product LoadModel { get; set; }

        public string Label
        {
            get { return label; }
            set { label = value; OnPropertyChanged("Label"); }
        }

        public string Model
        {
            get { return model; }
            set { model = value; OnPropertyChanged("Model"); }
        }

        public string SmallLabel
        {
            get { return smallLabel; }
            set { smallLabel = value; OnPropertyChanged("SmallLabel"); }
        }

        public string Description
        {
            get { return description; }
            set { description = value; OnPropertyChanged("Description"); }
        }

        /// <summary>
        /// Labels of the product categories, separated by " / " ("-" when none).
        /// </summary>
        public string Categories { get; set; } = "-";

        /// <summary>
        /// Icon shown in the catalog tile.
        /// </summary>
        public BitmapSource IconMediumSource
        {
            get
            {
                if (iconMediumSource == null && DeviceModel?.Icon != null)
                {
                    iconMediumSource = ProductImageHelper.LoadIcon(DeviceModel.Icon.ImageMedium, true);
                }

                return (BitmapSource)iconMediumSource;
            }
            set { iconMediumSource = value; OnPropertyChanged("IconMediumSource"); }
        }

        /// <summary>
        /// Size at which the icon is shown.
        /// </summary>
        public double IconDisplaySize
        {
            get { return iconDisplaySize; }
            set { iconDisplaySize = value; OnPropertyChanged("IconDisplaySize"); }
        }

        /// <summary>
        /// Picture of a solution.
        /// </summary>
        public ImageSource Image
        {
            get { return (ImageSource)image; }
            set { image = value; OnPropertyChanged("Image"); }
        }

        public bool IsSolution { get; set; }

        public bool IsScene { get; set; }

        public bool IsThirdPartyDevice { get; set; }

        public string DateOfCreation { get; set; }

        /// <summary>
        /// Height of the rectangle dragged for a solution.
        /// </summary>
        public double GhostRectHeight
        {
            get { return ghostRectHeight; }
            set { ghostRectHeight = value; OnPropertyChanged("GhostRectHeight"); }
        }

        /// <summary>
        /// Width of the rectangle dragged for a solution.
        /// </summary>
        public double GhostRectWidth
        {
            get { return ghostRectWidth; }
            set { ghostRectWidth = value; OnPropertyChanged("GhostRectWidth"); }
        }

        /// <summary>
        /// Products of a solution.
        /// </summary>
        public virtual string ProductList { get; }

        public virtual bool IsZallanex { get; }

        public virtual bool IsIntegrator { get; }

        /// <summary>
        /// True to enable the buttons of a solution tile.
        /// </summary>
        public virtual bool SolutionButtonsEnabled => false;

        /// <summary>
        /// True to enable the buttons of a third party device tile.
        /// </summary>
        public virtual bool ThirdPartyToolButtonsEnabled => false;
        #endregion

        private void Describe(string label, string model, string smallLabel, string description, Product product)
        {
            this.label = label;
            this.model = model;
            this.smallLabel = smallLabel;
            this.description = description;
            Categories = CategoriesPath(product);
            iconDisplaySize = ProductImageHelper.CatalogIconDisplaySize;
        }

        private static string CategoriesPath(Product product)
        {
            var labels = LibraryManager.Categories
                .Where(c => product.Categories.Contains(c.Id))
                .OrderBy(c => c.Order)
                .Select(c => LocalizationManager.Label(c))
                .ToList();

            return labels.Any() ? string.Join(" / ", labels) : "-";
        }
    }
}
