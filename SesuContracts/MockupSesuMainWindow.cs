/*
 * Implements the main window contract without a real window: the show, download and check
 * operations do nothing, the handle is zero, background checks are always allowed, and the GUI
 * culture follows a settable language.
 */
using System;

namespace JaldeMex.SoftwareUpdate
{
    public class MockupSesuMainWindow : ISesuMainWindow
    {
        public IntPtr GetWindowHandle()
        {
            // IntPtr.Zero stands for having no native window handle.
            return IntPtr.Zero;
        }

        public void ShowWindow(bool setAllUpdatesToAlreadySeen)
        {
        }

        public void UnhideTestTab()
        {
        }

        public void ShowAbout()
        {
        }

        public void StartDownload()
        {
        }

        public void CheckAgainForUpdates()
        {
        }

        public bool IsBackgroundCheckForUpdatesAllowed()
        {
            return true;
        }

        /// <summary>
        /// Starts as English, the enum's first value, until a caller sets it;
        /// GetPreferredGuiCulture reads it on every call.
        /// </summary>
        public MockupLanguage CurrentLanguage { get; set; }

        public System.Globalization.CultureInfo GetPreferredGuiCulture()
        {
            // Culture identifier 9 is the fallback: English has no case below, so a new instance,
            // or one set to English, returns this culture.
            System.Globalization.CultureInfo result = new System.Globalization.CultureInfo(9);
            // Every other language replaces the fallback with its own culture identifier, so each
            // call creates a fresh CultureInfo.
            switch (this.CurrentLanguage)
            {
                case MockupLanguage.German:
                    result = new System.Globalization.CultureInfo(7);
                    break;
                case MockupLanguage.French:
                    result = new System.Globalization.CultureInfo(12);
                    break;
                case MockupLanguage.Chinese:
                    result = new System.Globalization.CultureInfo(30724);
                    break;
                case MockupLanguage.Italian:
                    result = new System.Globalization.CultureInfo(16);
                    break;
                case MockupLanguage.Spanish:
                    result = new System.Globalization.CultureInfo(10);
                    break;
                case MockupLanguage.Portuguese:
                    result = new System.Globalization.CultureInfo(22);
                    break;
            }
            return result;
        }
    }
}
