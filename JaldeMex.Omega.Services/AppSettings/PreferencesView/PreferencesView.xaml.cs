/*
 * Hosts the preferences screen, binding it to a view model it creates itself at the default level.
 * When a language is picked in the combo box, it applies that language's culture to the current
 * thread and shows a modal notice. A preview mouse-down raises a flag, and the selection handler
 * acts only while that flag is set, clearing it after each event. This way, selection changes that
 * no click precedes, such as those made by data binding, are ignored.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Services.Resources;

namespace JaldeMex.Omega.Services.AppSettings.PreferencesView
{
    public partial class PreferencesView : UserControl
    {
        /// <summary>
        /// Backend binding
        /// </summary>
        public PreferencesViewModel ViewModel;

        /// <summary>
        /// Set by ComboBox_PreviewMouseDown and cleared by the next ComboBox_SelectionChanged, so
        /// each click allows one handled selection change.
        /// </summary>
        private bool isUserInteraction;


        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        public PreferencesView()
        {
            InitializeComponent();
            this.ViewModel = new PreferencesViewModel(PreferencesLevel.Default,null,false);
            this.DataContext = this.ViewModel;
        }


        /// <summary>
        /// callback raised when user changes the language
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (isUserInteraction)
            {
                // The stored preference holds a language id, so it is converted to a display name
                // to be compared with the combo box value.
                string oldLang = LanguageHelper.GetLanguageNameFromString(Preferences.Instance.Infos.Language);
                if (comboBox != null)
                {
                    // The cast assumes every item is a KeyValuePair<LanguageLocalization,string>
                    // whose Value is the language display name, which is then mapped back to an
                    // id.
                    string newLang = ((KeyValuePair<LanguageLocalization,string>) comboBox.SelectedItem).Value;
                    string id = LanguageHelper.GetIdFromLanguageName(newLang);

                    // Re-selecting the current language changes nothing and shows no dialog.
                    if (newLang != oldLang)
                    {
                        SetApplicationLanguage(id);

                        // Draw user's attention on language changed
                        ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                            Resources_Preferences.MsgLanguagesChanged,
                            true,
                            Resources_Preferences.TitleLanguagesChanged);
                    }
                }
                // Reset even when the sender is not a ComboBox or the language is unchanged, so a
                // later selection change is ignored until another mouse-down.
                isUserInteraction = false;
            }
        }

        /// <summary>
        /// Applies the interface language to the current thread
        /// </summary>
        /// <param name="lang"></param>
        private static void SetApplicationLanguage(string lang)
        {
            // Only the calling thread is affected; other threads keep their culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(lang);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
        }


        private void ComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            isUserInteraction = true;
        }
    }
}
