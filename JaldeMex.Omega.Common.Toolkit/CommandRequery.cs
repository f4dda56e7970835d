using System;
using System.Windows.Input;

namespace JaldeMex.Omega.Common.Toolkit
{
    /// <summary>
    /// Joins the commands' CanExecuteChanged to WPF's requery. Only a WPF control subscribes, so the commands
    /// themselves run without WPF (view model tests).
    /// </summary>
    internal static class CommandRequery
    {
        internal static void Add(EventHandler handler)
        {
            CommandManager.RequerySuggested += handler;
        }

        internal static void Remove(EventHandler handler)
        {
            CommandManager.RequerySuggested -= handler;
        }
    }
}
