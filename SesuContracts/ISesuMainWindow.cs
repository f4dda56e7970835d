/*
 * Declares what a main window offers callers: its native handle, showing itself or an about view,
 * starting downloads or update checks, and a preferred GUI culture.
 */
using System;
using System.Globalization;

namespace JaldeMex.SoftwareUpdate
{
    public interface ISesuMainWindow
    {
        IntPtr GetWindowHandle();
        void ShowWindow(bool setAllUpdatesToAlreadySeen);
        void UnhideTestTab();
        void ShowAbout();
        void StartDownload();
        void CheckAgainForUpdates();
        bool IsBackgroundCheckForUpdatesAllowed();
        CultureInfo GetPreferredGuiCulture();
    }
}
