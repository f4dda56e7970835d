/*
 * A ComboBox subclass marks the four arrow keys as handled in the tunnelling preview phase, so
 * they arrive at the control's normal key handling already handled and don't move the selection.
 * ZoneMoveEventArgs is a routed-event argument type that carries only its source and event.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.Design.Controls
{
    public class ZoneMoveEventArgs : RoutedEventArgs
    {
      internal ZoneMoveEventArgs(object source, RoutedEvent routedEvent) : base(routedEvent, source) { }
    }

  /// <summary>
  /// Logique d'interaction pour BuildingComboBox.xaml
  /// </summary>
  public partial class BuildingComboBox : ComboBox
  {
    public BuildingComboBox()
    {
      InitializeComponent();
    }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            Key[] keyArray = { Key.Left, Key.Right, Key.Up, Key.Down };
            // Only these four keys are swallowed; any other key, such as Enter or Escape, passes
            // through unhandled.
            if (keyArray.Contains(e.Key))
            {
                e.Handled = true;
            }
        }
    }
}
