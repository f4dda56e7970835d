/*
 * Backs the preferences window. It exposes the language, catalog, group address scheme, spares,
 * company name and an unusable group address range for editing, and validates them through
 * IDataErrorInfo. It opens from the shared Preferences.Instance.Infos or from culture defaults,
 * then optionally overrides those values with preferences passed in. At Default level, every
 * property change is written back into Preferences.Instance.Infos and committed when a value
 * differs. It also provides commands to step spares, restore values, import a catalog and export
 * logs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Globalization;
using Microsoft.Win32;
using NLog;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Modules.Import;
using JaldeMex.Omega.Services.Resources;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.AppSettings.PreferencesSettings;

namespace JaldeMex.Omega.Services.AppSettings.PreferencesView
{
    /// <summary>
    /// Validation through the indexer has side effects: it sets the message properties. Those
    /// setters raise PropertyChanged, which at Default level runs the write-back handler again.
    /// </summary>
    public class PreferencesViewModel : NotifyPropertyChangedBase, IDataErrorInfo
    {
        // Class logger
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private PreferencesLevel level;
        private Dictionary<LanguageLocalization, string> languages;
        private Dictionary<CountryCode, string> catalogs;
        private PreferencesUser preferences;
        private Dictionary<GroupAddressScheme, string> grpAddressScheme;
        private string selectedGrpAddressScheme;
        private string companyName;
        private int spares;
        private string selectedLanguage;
        private string selectedCatalog;
        private string unusableGaStart;
        private string unusableGaStop;
        private string defaultPreviousContent;
        private string localizationMessage;
        private string unusableGroupeAddressMessage;

        private ICommand upSpares;
        private ICommand downSpares;
        private ICommand defaultPreviousPreferences;
        private ICommand exportLogs;
        private ICommand selectImportCatalog;

        public ICommand DefaultPreviousPreferences
        {
            get
            {
                // Each command is created on first read and then cached, so bindings always
                // receive the same instance.
                return defaultPreviousPreferences ?? (defaultPreviousPreferences = new DelegateCommand(DefaultPreviousPreferencesExecute));
            }
        }
        public ICommand SelectImportCatalog
        {
            get
            {
                return selectImportCatalog ?? (selectImportCatalog = new DelegateCommand(SelectImportCatalogExecute));
            }
        }
        public ICommand ExportLogs
        {
            get
            {
                return exportLogs ?? (exportLogs = new DelegateCommand(ExportLogsExecute));
            }
        }
        public PreferencesLevel Level
        {
            get { return level; }
            // IsUserLevel is derived from level, so it is notified here as well.
            set { level = value; OnPropertyChanged("Level"); OnPropertyChanged("IsUserLevel"); }
        }
        public bool IsUserLevel
        {
            get { return level == PreferencesLevel.User; }
        }
        public PreferencesUser PreferencesVM
        {
            get { return preferences; }
            set { preferences = value; OnPropertyChanged("PreferencesVM"); }
        }
        public int Spares
        {
            get { return spares; }
            set { spares = value; OnPropertyChanged("Spares"); }
        }
        public Dictionary<LanguageLocalization, string> Languages
        {
            get { return languages; }
            set { languages = value; OnPropertyChanged("Languages"); }
        }
        public Dictionary<GroupAddressScheme, string> GrpAddressScheme
        {
            get { return grpAddressScheme; }
            set { grpAddressScheme = value; OnPropertyChanged("GrpAddressScheme"); }
        }
        public string SelectedGrpAddressScheme
        {
            get { return selectedGrpAddressScheme; }
            set { selectedGrpAddressScheme = value; OnPropertyChanged("SelectedGrpAddressScheme"); }
        }
        public string SelectedLanguage
        {
            get { return selectedLanguage; }
            set { selectedLanguage = value; OnPropertyChanged("SelectedLanguage"); }
        }
        public Dictionary<CountryCode, string> Catalogs
        {
            get { return catalogs; }
            set { catalogs = value; OnPropertyChanged("Catalogs"); }
        }
        public string SelectedCatalog
        {
            get { return selectedCatalog; }
            set { selectedCatalog = value; OnPropertyChanged("SelectedCatalog"); }
        }
        /// <summary>
        /// Group address in the main/middle/sub form. The setter normalises each numeric part, so
        /// "01/002/3" is stored as "1/2/3". Parts after the third are dropped, so "1/2/3/4" becomes
        /// "1/2/3".
        /// </summary>
        public string UnusableGaStart
        {
            get { return unusableGaStart; }
            set
            {
                try
                {
                    // Fewer than three parts or a non-numeric part throws here, which falls
                    // through to the catch and stores the raw text. Null also ends in the catch,
                    // because Split is called on null.
                    string[] addressParts = AddrPart(value);
                    addressParts[0] = int.Parse(addressParts[0]).ToString();
                    addressParts[1] = int.Parse(addressParts[1]).ToString();
                    addressParts[2] = int.Parse(addressParts[2]).ToString();

                    unusableGaStart = int.Parse(addressParts[0]).ToString() + "/" + int.Parse(addressParts[1]).ToString() + "/" + int.Parse(addressParts[2]).ToString();
                    // Both properties are notified so that bindings to either end of the range
                    // re-query their validation. The start > stop check depends on the pair.
                    OnPropertyChanged("UnusableGaStart");
                    OnPropertyChanged("UnusableGaStop");
                }
                catch
                {
                    // The unparsable input is kept as typed, so the indexer can report it as a
                    // format error instead of silently losing it.
                    unusableGaStart = value;
                    OnPropertyChanged("UnusableGaStart");
                    OnPropertyChanged("UnusableGaStop");
                }
            }
        }
        /// <summary>
        /// Normalised and notified exactly like UnusableGaStart.
        /// </summary>
        public string UnusableGaStop
        {
            get { return unusableGaStop; }
            set
            {
                try
                {
                    string[] addressParts = AddrPart(value);
                    addressParts[0] = int.Parse(addressParts[0]).ToString();
                    addressParts[1] = int.Parse(addressParts[1]).ToString();
                    addressParts[2] = int.Parse(addressParts[2]).ToString();

                    unusableGaStop = int.Parse(addressParts[0]).ToString() + "/" + int.Parse(addressParts[1]).ToString() + "/" + int.Parse(addressParts[2]).ToString();
                    OnPropertyChanged("UnusableGaStart");
                    OnPropertyChanged("UnusableGaStop");
                }
                catch
                {
                    unusableGaStop = value;
                    OnPropertyChanged("UnusableGaStart");
                    OnPropertyChanged("UnusableGaStop");
                }
            }
        }
        public string DefaultPreviousContent
        {
            get { return defaultPreviousContent; }
            set { defaultPreviousContent = value; OnPropertyChanged("DefaultPreviousContent"); }
        }
        public string LocalizationMessage
        {
            get { return localizationMessage; }
            set { localizationMessage = value; OnPropertyChanged("LocalizationMessage"); }
        }
        public string UnusableGroupeAddressMessage
        {
            get { return unusableGroupeAddressMessage; }
            set { unusableGroupeAddressMessage = value; OnPropertyChanged("UnusableGroupeAddressMessage"); }
        }
        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; OnPropertyChanged("CompanyName"); }
        }

        public ICommand UpSpares
        {
            get
            {
                return upSpares ?? (upSpares = new DelegateCommand(UpSparesExecute));
            }
        }
        public ICommand DownSpares
        {
            get
            {
                return downSpares ?? (downSpares = new DelegateCommand(DownSparesExecute));
            }
        }

        /// <summary>
        /// Set to false when the constructor is told an old project is being edited.
        /// </summary>
        public bool PreferencesEditable { get; set; }

        bool isCatalogEmpty;
        public bool IsCatalogEmpty
        {
            get { return isCatalogEmpty; }
            set
            {
                isCatalogEmpty = value;
                OnPropertyChanged("IsCatalogEmpty");
            }
        }

        /// <summary>
        /// Never assigned, so it is always null. Only the per-property errors returned by the
        /// indexer are reported.
        /// </summary>
        public string Error { get; }

        /// <summary>
        /// Returns the message to show for one property, and at the same time stores it in
        /// LocalizationMessage or UnusableGroupeAddressMessage. An empty string means no error.
        /// Properties not listed here never report an error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var error = string.Empty;

                switch (columnName)
                {
                    case "SelectedLanguage":
                        // SelectedLanguage holds the value from LanguageHelper, and it is compared
                        // as-is with the UI culture name. Any difference produces the
                        // restart-to-apply message rather than a blocking error.
                        if ((CultureInfo.CurrentUICulture.Name != SelectedLanguage))
                        {
                            LocalizationMessage = Resources_Preferences.msgErrorRestartAppToApply;
                        }
                        else
                        {
                            LocalizationMessage = string.Empty;
                        }
                        error = LocalizationMessage;
                        break;
                    case "UnusableGaStart":
                    case "UnusableGaStop":
                        UnusableGroupeAddressMessage = string.Empty;

                        // The message is cleared first, then each check below may overwrite it, so
                        // the last matching check wins.
                        string start = UnusableGaStart;
                        string stop = UnusableGaStop;
                        // Both ends empty means no range is defined, and that is valid.
                        if (!(start == "" && stop == ""))
                        {
                            // Format errors are reported only on the field being validated, so a
                            // bad Stop is not flagged while Start is being checked.
                            if (!CheckFormat(start) && (start != "") && (columnName == "UnusableGaStart"))
                            {
                                UnusableGroupeAddressMessage = Resources_Preferences.msgErrorWrongKnxFormat;
                            }
                            if (!CheckFormat(stop) && (stop != "") && (columnName == "UnusableGaStop"))
                            {
                                UnusableGroupeAddressMessage = Resources_Preferences.msgErrorWrongKnxFormat;
                            }
                            if (CheckFormat(start) && CheckFormat(stop))
                            {
                                // Compares the packed values. Example: start "1/0/0" gives 2048
                                // and stop "0/7/255" gives 7*256+255 = 2047, so start is above
                                // stop and the error is raised.
                                if (CalAddr(start) > CalAddr(stop))
                                {
                                    UnusableGroupeAddressMessage = Resources_Preferences.msgErrorStartUpperThanStop;
                                }
                            }
                            // One end empty while the other is a valid address means the range is
                            // incomplete.
                            if (((start == "") && (CheckFormat(stop))) || ((stop == "") && (CheckFormat(start))))
                            {
                                UnusableGroupeAddressMessage = Resources_Preferences.msgErrorSetGroupAddress;
                            }

                        }
                        error = UnusableGroupeAddressMessage;
                        break;
                    default:
                        break;
                }
                return error;
            }
        }

        /// <summary>
        /// Default level edits the stored defaults live; User level edits a separate copy held in
        /// PreferencesVM. The optional userPreferences argument overrides the values loaded from
        /// the stored preferences.
        /// </summary>
        public PreferencesViewModel(PreferencesLevel lvl, PreferencesUser userPreferences = null, bool oldProjectEdited = false)
        {
            Level = lvl;
            PreferencesEditable = !oldProjectEdited;

            Languages = LanguageHelper.GetLanguageNames();
            Catalogs = CatalogHelper.GetCatalogCountries();

            UnusableGroupeAddressMessage = "";
            LocalizationMessage = "";

            if (GrpAddressScheme == null)
                GrpAddressScheme = GrpAdrRulesHelper.GetGrpRulesNames();
            if (Level == PreferencesLevel.Default)
            {
                DefaultPreviousContent = Resources_Preferences.btnRestoreToPrevious;
            }
            else
            {
                DefaultPreviousContent = Resources_Preferences.btnRestoreToDefault;
            }

            // Retrieving preferences data
            PreferencesUser userPreferencesTmp = null;
            // A null Preferences.Instance or Infos falls back to the culture-based values below.
            // Note that the PreferencesVM copy at the end still reads Preferences.Instance.Infos
            // when no userPreferences is passed.
            if (Preferences.Instance != null)
            {
                userPreferencesTmp = Preferences.Instance.Infos;
            }

            if (userPreferencesTmp != null)
            {
                // From config file
                Spares = userPreferencesTmp.Spares;
                SelectedGrpAddressScheme = userPreferencesTmp.SelectedGrpAddressScheme;
                SelectedLanguage = LanguageHelper.GetLanguageNameFromString(userPreferencesTmp.Language);
                CompanyName = userPreferencesTmp.CompanyName;
                SelectedCatalog = CatalogHelper.GetCountryFromCatalogId(userPreferencesTmp.Catalog);
                UnusableGaStart = userPreferencesTmp.UnusableGroupAddress.Start;
                UnusableGaStop = userPreferencesTmp.UnusableGroupAddress.Stop;
            }
            else
            {
                // From hardcoded values
                Spares = 0;
                SelectedGrpAddressScheme = GrpAdrRulesHelper.GetGrpSchemeFromId(GroupAddressScheme.Incremental);
                SelectedLanguage = LanguageHelper.GetLanguageName(CultureInfo.InstalledUICulture);
                SelectedCatalog = CatalogHelper.GetCountryFromCulture(CultureInfo.InstalledUICulture.ToString());
                CompanyName = Resources_Preferences.txtDefaultCompanyName;
                UnusableGaStart = "";
                UnusableGaStop = "";
            }

            // Subscribing only after the initial fill means loading values does not trigger
            // write-back and commit. Everything set after this line, including PreferencesVM, does
            // run the handler.
            PropertyChanged += PreferencesViewModel_PropertyChanged;

            // With userPreferences given, the view model binds to that exact object and refills
            // the edit fields from it. Otherwise it edits a copy of the stored preferences made by
            // the copy constructor, which may also switch on the admin and teacher singletons.
            if (userPreferences != null)
            {
                PreferencesVM = userPreferences;

                Spares = userPreferences.Spares;
                SelectedGrpAddressScheme = userPreferences.SelectedGrpAddressScheme;
                SelectedLanguage = LanguageHelper.GetLanguageNameFromString(userPreferences.Language);
                CompanyName = userPreferences.CompanyName;
                SelectedCatalog = CatalogHelper.GetCountryFromCatalogId(userPreferences.Catalog);
                UnusableGaStart = userPreferences.UnusableGroupAddress.Start;
                UnusableGaStop = userPreferences.UnusableGroupAddress.Stop;
            }
            else
                PreferencesVM = new PreferencesUser(Preferences.Instance.Infos);
        }
        /// <summary>
        /// It reacts to every property change, including message and list properties, without
        /// checking which one changed. Each field is compared after converting display names back
        /// to ids, and Commit runs at most once per event.
        /// </summary>
        void PreferencesViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Save modification in local preferences file when editing default preferences
            if (Level == PreferencesLevel.Default)
            {
                // Only goes true when at least one stored value actually differs, so repeated
                // notifications with unchanged values do not write the file again.
                bool needCommit = false;

                // Retrieving preferences data
                PreferencesUser userPref = Preferences.Instance.Infos;
                // The field selectedLanguage on the next line holds the same value as the
                // SelectedLanguage property used here.
                if (userPref.Language != LanguageHelper.GetIdFromLanguageName(SelectedLanguage))
                {
                    userPref.Language = LanguageHelper.GetIdFromLanguageName(selectedLanguage);
                    needCommit = true;
                }

                if (userPref.Catalog != CatalogHelper.GetCatalogIdFromCountry(SelectedCatalog))
                {
                    userPref.Catalog = CatalogHelper.GetCatalogIdFromCountry(SelectedCatalog);
                    needCommit = true;
                }

                if (userPref.Spares != Spares)
                {
                    userPref.Spares = Spares;
                    needCommit = true;
                }

                if (userPref.SelectedGrpAddressScheme != SelectedGrpAddressScheme)
                {
                    userPref.SelectedGrpAddressScheme = SelectedGrpAddressScheme;
                    needCommit = true;
                }

                if (userPref.UnusableGroupAddress.Start != UnusableGaStart)
                {
                    userPref.UnusableGroupAddress.Start = UnusableGaStart;
                    needCommit = true;
                }

                if (userPref.UnusableGroupAddress.Stop != UnusableGaStop)
                {
                    userPref.UnusableGroupAddress.Stop = UnusableGaStop;
                    needCommit = true;
                }

                if (userPref.CompanyName != CompanyName)
                {
                    userPref.CompanyName = CompanyName;
                    needCommit = true;
                }

                // Commit is expected to persist the shared Preferences.Instance.Infos, which this
                // handler changed in place.
                if (needCommit)
                {
                    Preferences.Instance.Commit();
                }
            }
        }
        /// <summary>
        /// Valid when the address has three numeric parts with main 0-15, middle 0-7 and sub 0-255,
        /// and is not 0/0/0. Example: "15/7/255" packs to 32767 and passes. Any parse failure or
        /// missing part returns false instead of throwing.
        /// </summary>
        private bool CheckFormat(string addr)
        {
            try
            {
                string[] addressParts = AddrPart(addr);
                int calAddr = CalAddr(addr);
                addressParts[0] = int.Parse(addressParts[0]).ToString();
                addressParts[1] = int.Parse(addressParts[1]).ToString();
                addressParts[2] = int.Parse(addressParts[2]).ToString();
                // Parts after the third are not checked, so "1/2/3/9" passes as 1/2/3.
                if (calAddr == 0 || int.Parse(addressParts[0]) < 0 || int.Parse(addressParts[0]) > 15 || int.Parse(addressParts[1]) < 0 || int.Parse(addressParts[1]) > 7 || int.Parse(addressParts[2]) < 0 || int.Parse(addressParts[2]) > 255)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        private string[] AddrPart(string addr)
        {
            return addr.Split('/');
        }

        /// <summary>
        /// Packs a main/middle/sub address into one int as main*2048 + middle*256 + sub. Example:
        /// "2/1/10" gives 4096 + 256 + 10 = 4362. It throws on malformed input, so callers run
        /// CheckFormat first.
        /// </summary>
        private int CalAddr(string addr)
        {
            string[] addressParts = AddrPart(addr);
            return (int.Parse(addressParts[0]) * 2048 + int.Parse(addressParts[1]) * 256 + int.Parse(addressParts[2]));
        }

        /// <summary>
        /// Spares move in steps of 5. Starting from 0, the highest value reached is 95.
        /// </summary>
        private void UpSparesExecute()
        {
            if (Spares < 95)
                Spares += 5;
        }

        /// <summary>
        /// Steps down by 5 while the value is above zero.
        /// </summary>
        private void DownSparesExecute()
        {
            if (Spares > 0)
                Spares -= 5;
        }

        /// <summary>
        /// At Default level this resets to the hardcoded culture-based values and leaves the group
        /// address scheme unchanged. At User level it reloads every field from the stored
        /// preferences. Each assignment goes through the PropertyChanged handler, so at Default
        /// level a restore can commit several times.
        /// </summary>
        private void DefaultPreviousPreferencesExecute()
        {
            if (Level == PreferencesLevel.Default)
            {
                Spares = 0;
                SelectedLanguage = LanguageHelper.GetLanguageName(CultureInfo.InstalledUICulture);
                SelectedCatalog = CatalogHelper.GetCountryFromCulture(CultureInfo.InstalledUICulture.ToString());
                CompanyName = Resources_Preferences.txtDefaultCompanyName;
                UnusableGaStart = "";
                UnusableGaStop = "";
            }
            else
            {
                PreferencesUser userPreferences = Preferences.Instance.Infos;
                if (userPreferences != null)
                {
                    Spares = userPreferences.Spares;
                    SelectedGrpAddressScheme = userPreferences.SelectedGrpAddressScheme;
                    SelectedLanguage = LanguageHelper.GetLanguageNameFromString(userPreferences.Language);
                    SelectedCatalog = CatalogHelper.GetCountryFromCatalogId(userPreferences.Catalog);
                    CompanyName = userPreferences.CompanyName;
                    UnusableGaStart = userPreferences.UnusableGroupAddress.Start;
                    UnusableGaStop = userPreferences.UnusableGroupAddress.Stop;
                }
            }
        }

        /// <summary>
        /// The success dialog appears only when a file was chosen and OpenImportedCatalog reports
        /// success. A cancelled or failed import shows nothing here.
        /// </summary>
        private void SelectImportCatalogExecute()
        {
            string importedFile = Import.SelectImportCatalog();
            if (!string.IsNullOrEmpty(importedFile) && CatalogVersionHelper.OpenImportedCatalog(importedFile))
            {
                // Integrator builds get a different confirmation text.
                string modalMessage = ConfigSettings.ConfigSettings.IsIntegratorVersion ? Resources_Preferences.txtCatalogLoadedIntegrator : Resources_Preferences.txtCatalogLoaded;
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, modalMessage, true,
                                                       Resources_Preferences.txtGrossSucess, DialogButtons.Ok, DialogIcon.Information);
            }
        }

        /// <summary>
        /// Builds the log archive first, then asks where to save it.
        /// </summary>
        private void ExportLogsExecute()
        {
            // The wait cursor is cleared in finally, so it is removed even when an exception is
            // thrown.
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                string exportLogFilesPath = SaveLogHelper.ExportLogs();

                // The date part uses invariant culture with day_month_year order, so the file name
                // does not depend on the user's locale.
                string backupFileName = "ExportLogs" + DateTime.Today.ToString("_dd_MM_yyyy", CultureInfo.InvariantCulture) + ".zip";
                SaveFileDialog saveDialog = new SaveFileDialog()
                {
                    FileName = backupFileName
                };

                if (saveDialog.ShowDialog() == true)
                {
                    // An existing target is refused with a dialog rather than overwritten, and the
                    // user has to run the export again.
                    if (File.Exists(saveDialog.FileName))
                    {
                        string message = "please choose a new file";
                        ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, message, true, Resources_ProjectManagement.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
                    }
                    else
                    {
                        File.Copy(exportLogFilesPath, saveDialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including creating the archive or copying the file, is logged and
                // reported as one generic error dialog.
                logger.Error(ex, "Error while exporting projects: {0}", ex);
                string message = "error exporting logs";
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, message, true, Resources_ProjectManagement.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
    }
}
