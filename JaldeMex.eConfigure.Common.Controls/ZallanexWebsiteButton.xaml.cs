/*
 * A clickable, link-style control: a left click passes a fixed web address to Process.Start, and
 * the LinkText element is underlined while the pointer is over the control.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace JaldeMex.Omega.Common.Controls
{
    /// <summary>
    /// Interaction logic for ZallanexWebsiteButton.xaml
    /// </summary>
    public partial class ZallanexWebsiteButton : UserControl
    {
        public ZallanexWebsiteButton()
        {
            InitializeComponent();
        }


        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {

            Process.Start("http://www.vendor.example");
        }
        protected override void OnMouseEnter(MouseEventArgs e)
        {           
            LinkText.TextDecorations = TextDecorations.Underline;
            
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
          
            // Setting the decorations to null removes the underline added on mouse enter.
            LinkText.TextDecorations = null;
            
        }
    }
}
