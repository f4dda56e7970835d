using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JaldeMex.Omega.UI.Panels.Controllers
{
    /// <summary>
    /// Interaction logic for KnxAddressControl.xaml
    /// </summary>
    public partial class KnxAddressControl : UserControl
    {
        private const char knxAddressSeparator = '.';

        /// <summary>
        /// Initializes a new instance of the <see cref="KnxAddressControl"/> class.
        /// </summary>
        public KnxAddressControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the Area of the KNX address.
        /// </summary>
        public int Area
        {
            get { return (int)GetValue(AreaProperty); }
            set
            {
                if (value >= 0 && value <= 15)
                {
                    SetValue(AreaProperty, value);
                    AreaTextBox.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF9FA0A4");
                }
                else
                {
                    AreaTextBox.BorderBrush = System.Windows.Media.Brushes.Red;
                }

            }
        }

        /// <summary>
        /// Gets or sets the Line of the KNX address.
        /// </summary>
        public int Line
        {
            get { return (int)GetValue(LineProperty); }
            set
            {
                if (value >= 0 && value <= 15)
                {
                    SetValue(LineProperty, value);
                    LineTextBox.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF9FA0A4");
                }
                else
                {
                    LineTextBox.BorderBrush = System.Windows.Media.Brushes.Red;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Device ID of the KNX address.
        /// </summary>
        public int Individual
        {
            get { return (int)GetValue(IndividualProperty); }
            set
            {
                if (value >= 0 && value <= 255)
                {
                    SetValue(IndividualProperty, value);
                    IndividualTextBox.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF9FA0A4");
                }
                else
                {
                    IndividualTextBox.BorderBrush = System.Windows.Media.Brushes.Red;
                }

            }
        }

        /// <summary>
        /// Triggered when a partial address is updated to compute the full KNX address.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The arguments for the event.</param>
        private static void OnPartialAddressChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            KnxAddressControl knxAddressControl = (KnxAddressControl)sender;
            knxAddressControl.FullAddress = knxAddressControl.Area.ToString() + knxAddressSeparator +
                knxAddressControl.Line.ToString() + knxAddressSeparator +
                knxAddressControl.Individual.ToString();
        }

        /// <summary>
        /// The dependency property for the Area.
        /// </summary>
        public static readonly DependencyProperty AreaProperty =
            DependencyProperty.Register(nameof(Area), typeof(int), typeof(KnxAddressControl), new PropertyMetadata(0, OnPartialAddressChanged));

        /// <summary>
        /// The dependency property for the Line.
        /// </summary>
        public static readonly DependencyProperty LineProperty =
            DependencyProperty.Register(nameof(Line), typeof(int), typeof(KnxAddressControl), new PropertyMetadata(0, OnPartialAddressChanged));

        /// <summary>
        /// The dependency property for the Individual (device ID).
        /// </summary>
        public static readonly DependencyProperty IndividualProperty =
            DependencyProperty.Register(nameof(Individual), typeof(int), typeof(KnxAddressControl), new PropertyMetadata(0, OnPartialAddressChanged));

        /// <summary>
        /// Gets or sets the full KNX address.
        /// </summary>
        public string FullAddress
        {
            get
            {
                return (string)GetValue(FullAddressProperty);
            }
            set
            {
                SetValue(FullAddressProperty, value);
            }
        }

        /// <summary>
        /// Triggered when the full address is updated to compute the KNX address parts.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The arguments for the event.</param>
        private static void OnFullAddressChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            KnxAddressControl knxAddressControl = (KnxAddressControl)sender;

            if (knxAddressControl.FullAddress != null)
            {
                string[] knxAddressParts = knxAddressControl.FullAddress.Split(knxAddressSeparator);

                if (knxAddressParts.Length == 3)
                {
                    int value;

                    if (int.TryParse(knxAddressParts[0], out value))
                    {
                        knxAddressControl.Area = value;
                    }

                    if (int.TryParse(knxAddressParts[1], out value))
                    {
                        knxAddressControl.Line = value;
                    }

                    if (int.TryParse(knxAddressParts[2], out value))
                    {
                        knxAddressControl.Individual = value;
                    }
                }
            }
        }

        /// <summary>
        /// The dependency property for the full KNX address.
        /// </summary>
        public static readonly DependencyProperty FullAddressProperty =
            DependencyProperty.Register("FullAddress", typeof(string), typeof(KnxAddressControl), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFullAddressChanged));
    }
}
