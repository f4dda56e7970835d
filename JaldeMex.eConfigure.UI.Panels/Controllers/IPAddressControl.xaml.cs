using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JaldeMex.Omega.UI.Panels.Controllers
{
    /// <summary>
    /// Interaction logic for IPAddressControl.xaml
    /// </summary>
    public partial class IPAddressControl : UserControl
    {
        /// <summary>
        /// The same separator both joins the bytes into FullAddress and splits FullAddress back
        /// into bytes, so changing it changes both directions together.
        /// </summary>
        private const char ipAddressSeparator = '.';

        /// <summary>
        /// Initializes a new instance of the <see cref="IPAddressControl"/> class.
        /// </summary>
        public IPAddressControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the first byte of the ip address.
        /// </summary>
        public int Byte1
        {
            get { return (int)GetValue(Byte1Property); }
            // An out-of-range value such as 300 is never stored; the previous byte stays and the
            // box border turns red until a value from 0 to 255 is set. The check runs only through
            // this wrapper; bindings and SetValue reach the dependency property directly.
            set
            {
                if (value >= 0 && value <= 255)
                {
                    SetValue(Byte1Property, value);
                    // Restores the normal border after an earlier red one.
                    Byte1TextBox.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF9FA0A4");
                }
                else
                {
                    Byte1TextBox.BorderBrush = System.Windows.Media.Brushes.Red;
                }

            }
        }

        /// <summary>
        /// Gets or sets the second byte of the ip address.
        /// </summary>
        public int Byte2
        {
            get { return (int)GetValue(Byte2Property); }
            set
            {
                if (value >= 0 && value <= 255)
                {
                    SetValue(Byte2Property, value);
                    Byte2TextBox.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF9FA0A4");
                }
                else
                {
                    Byte2TextBox.BorderBrush = System.Windows.Media.Brushes.Red;
                }

            }
        }

        /// <summary>
        /// Gets or sets the third byte of the ip address.
        /// </summary>
        public int Byte3
        {
            get { return (int)GetValue(Byte3Property); }
            set
            {
                if (value >= 0 && value <= 255)
                {
                    SetValue(Byte3Property, value);
                    Byte3TextBox.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF9FA0A4");
                }
                else
                {
                    Byte3TextBox.BorderBrush = System.Windows.Media.Brushes.Red;
                }
            }
        }

        /// <summary>
        /// Gets or sets the fourth byte of the ip address.
        /// </summary>
        public int Byte4
        {
            get { return (int)GetValue(Byte4Property); }
            set
            {
                if (value >= 0 && value <= 255)
                {
                    SetValue(Byte4Property, value);
                    Byte4TextBox.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF9FA0A4");
                }
                else
                {
                    Byte4TextBox.BorderBrush = System.Windows.Media.Brushes.Red;
                }

            }
        }

        /// <summary>
        /// Triggered when a partial address is updated to compute the full ip address.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The arguments for the event.</param>
        private static void OnPartialAddressChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            IPAddressControl ipAddressControl = (IPAddressControl)sender;
            ipAddressControl.FullAddress = ipAddressControl.Byte1.ToString() + ipAddressSeparator +
                ipAddressControl.Byte2.ToString() + ipAddressSeparator +
                ipAddressControl.Byte3.ToString() + ipAddressSeparator +
                ipAddressControl.Byte4.ToString();
        }

        /// <summary>
        /// The dependency property for byte 1.
        /// </summary>
        public static readonly DependencyProperty Byte1Property =
            DependencyProperty.Register("Byte1", typeof(int), typeof(IPAddressControl), new PropertyMetadata(0, OnPartialAddressChanged));

        /// <summary>
        /// The dependency property for byte 2.
        /// </summary>
        public static readonly DependencyProperty Byte2Property =
            DependencyProperty.Register("Byte2", typeof(int), typeof(IPAddressControl), new PropertyMetadata(0, OnPartialAddressChanged));

        /// <summary>
        /// The dependency property for byte 3.
        /// </summary>
        public static readonly DependencyProperty Byte3Property =
            DependencyProperty.Register("Byte3", typeof(int), typeof(IPAddressControl), new PropertyMetadata(0, OnPartialAddressChanged));

        /// <summary>
        /// The dependency property for byte 4.
        /// </summary>
        public static readonly DependencyProperty Byte4Property =
            DependencyProperty.Register("Byte4", typeof(int), typeof(IPAddressControl), new PropertyMetadata(0, OnPartialAddressChanged));

        /// <summary>
        /// Gets or sets the full ip address.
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
        /// Triggered when the full address is updated to compute the ip address parts.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The arguments for the event.</param>
        private static void OnFullAddressChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            IPAddressControl ipAddressControl = (IPAddressControl)sender;

            if (ipAddressControl.FullAddress != null)
            {
                string[] ipAddressParts = ipAddressControl.FullAddress.Split(ipAddressSeparator);

                // Text without exactly four parts, including the empty default, leaves all four
                // bytes unchanged.
                if (ipAddressParts.Length == 4)
                {
                    int value;

                    if (int.TryParse(ipAddressParts[0], out value))
                    {
                        ipAddressControl.Byte1 = value;
                    }

                    if (int.TryParse(ipAddressParts[1], out value))
                    {
                        ipAddressControl.Byte2 = value;
                    }

                    if (int.TryParse(ipAddressParts[2], out value))
                    {
                        ipAddressControl.Byte3 = value;
                    }

                    if (int.TryParse(ipAddressParts[3], out value))
                    {
                        ipAddressControl.Byte4 = value;
                    }
                }
            }
        }

        /// <summary>
        /// The dependency property for the full ip address.
        /// </summary>
        public static readonly DependencyProperty FullAddressProperty =
            DependencyProperty.Register("FullAddress", typeof(string), typeof(IPAddressControl), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFullAddressChanged));
    }
}
