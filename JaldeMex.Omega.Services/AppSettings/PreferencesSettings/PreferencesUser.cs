/*
 * Holds one user's preferences: identity, last connection time, spares, language, catalog, company
 * name, unusable group address range and the admin and teacher display flags. The default
 * constructor derives its values from the current culture and from helper lookups. The copy
 * constructor duplicates another instance and also switches on the global admin and teacher
 * singletons when those flags are set. Only the two mode flags raise change notifications; setting
 * the other properties is silent.
 */
using System;
using System.Globalization;
using Konami;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.Resources;
using teacher;

namespace JaldeMex.Omega.Services.AppSettings.PreferencesSettings
{

    /// <summary>
    /// Every setter except ShowAdminMode and ShowTeacherMode stores its value without raising
    /// PropertyChanged. So bindings to the other properties do not refresh on their own.
    /// </summary>
    public class PreferencesUser : NotifyPropertyChangedBase
    {
        #region private members

        private string userId;
        private string userName;
        /// <summary>
        /// Whole seconds since 1970-01-01 UTC, stored as an int. For example, 1970-01-02 00:00 UTC
        /// gives 86400.
        /// </summary>
        private int lastConnexion;
        private int spares;
        private string language;
        private string catalog;
        private string companyName;
        private PreferencesUnusableGroupAddress unusableGroupAddress;
        private bool showAdminMode;
        private bool showTeacherMode;
        private string selectedGrpAddressScheme;
        #endregion private members

        #region public members

        public string UserId
        {
            get
            {
                return userId;
            }
            set
            {
                userId = value;
            }
        }
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
            }
        }
        public int LastConnexion
        {
            get
            {
                return lastConnexion;
            }
            set
            {
                lastConnexion = value;
            }
        }
        public int Spares
        {
            get
            {
                return spares;
            }
            set
            {
                spares = value;
            }
        }
        public string SelectedGrpAddressScheme
        {
            get
            {
                return selectedGrpAddressScheme;
            }
            set
            {
                selectedGrpAddressScheme = value;
            }
        }
        /// <summary>
        /// An empty or null stored value reads back as "en-US". The stored field itself stays
        /// empty, so the fallback is applied again on every read.
        /// </summary>
        public string Language
        {
            get
            {
                if (!string.IsNullOrEmpty(language))
                {
                    return language;
                }
                else
                {
                    return "en-US";
                }
            }
            set
            {
                language = value;
            }
        }
        /// <summary>
        /// An empty or null stored value reads back as "-". Like Language, the fallback is applied
        /// on read and is never stored.
        /// </summary>
        public string Catalog
        {
            get
            {
                if (!string.IsNullOrEmpty(catalog))
                {
                    return catalog;
                }
                else
                {
                    return "-";
                }
            }
            set
            {
                catalog = value;
            }
        }
        public string CompanyName
        {
            get
            {
                return companyName;
            }
            set
            {
                companyName = value;
            }
        }
        public PreferencesUnusableGroupAddress UnusableGroupAddress
        {
            get
            {
                return unusableGroupAddress;
            }
            set
            {
                unusableGroupAddress = value;
            }
        }
        /// <summary>
        /// Unlike most of the properties in this class, both mode flags notify listeners, so views
        /// bound to them update when they are toggled.
        /// </summary>
        public bool ShowAdminMode
        {
            get
            {
                return showAdminMode;
            }
            set
            {
                showAdminMode = value;
                OnPropertyChanged("ShowAdminMode");
            }
        }
        public bool ShowTeacherMode
        {
            get
            {
                return showTeacherMode;
            }
            set
            {
                showTeacherMode = value;
                OnPropertyChanged("ShowTeacherMode");
            }
        }
        /// <summary>
        /// Builds fresh preferences: a new random GUID as the id, "none" as the user name, the
        /// current time as the last connection and zero spares. The group address scheme is set to
        /// Incremental.
        /// </summary>
        public PreferencesUser()
        {
            userId = Guid.NewGuid().ToString();
            userName = "none";
            lastConnexion = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
            spares = 0;
            SelectedGrpAddressScheme = GrpAdrRulesHelper.GetGrpSchemeFromId(GroupAddressScheme.Incremental);
            // The language comes from CurrentUICulture, but the catalog below comes from
            // CurrentCulture. The two can differ when the display language and the regional format
            // are set differently.
            language = CultureInfo.CurrentUICulture.Name;
            catalog = CatalogHelper.GetId(CatalogHelper.GetCatalogLocalizationFromCulture(CultureInfo.CurrentCulture));
            unusableGroupAddress = new PreferencesUnusableGroupAddress();
            showAdminMode = false;
            showTeacherMode = false;
            companyName = Resources_Preferences.txtDefaultCompanyName;
        }
        /// <summary>
        /// Copies the private fields directly, so an empty language or catalog stays empty instead
        /// of being replaced by the fallbacks of the Language and Catalog getters. Passing null
        /// throws a NullReferenceException on the first field access.
        /// </summary>
        public PreferencesUser(PreferencesUser _preferenceUser)
        {
            userId = _preferenceUser.userId;
            userName = _preferenceUser.userName;
            lastConnexion = _preferenceUser.lastConnexion;
            spares = _preferenceUser.spares;
            selectedGrpAddressScheme = _preferenceUser.selectedGrpAddressScheme;
            language = _preferenceUser.language;
            catalog = _preferenceUser.catalog;
            // The unusable group address is copied through its own copy constructor rather than
            // shared, so editing the copy's range does not change the source object.
            unusableGroupAddress = new PreferencesUnusableGroupAddress(_preferenceUser.unusableGroupAddress);
            // CompanyName is the only copied value that is normalised: a null or empty source name
            // becomes the default company name resource.
            companyName = string.IsNullOrEmpty(_preferenceUser.CompanyName) ? Resources_Preferences.txtDefaultCompanyName : _preferenceUser.CompanyName;
            showAdminMode = _preferenceUser.showAdminMode;
            showTeacherMode = _preferenceUser.showTeacherMode;

            // Copying can only switch the global admin and teacher singletons on. A source with
            // the flags false leaves any earlier true value in those singletons untouched.
            if (showAdminMode)
                KonamiCode.Instance.IsAdmin = true;

            if (showTeacherMode)
                TeacherMode.Instance.IsTeacher = true;
        }
        #endregion public members

    }
}
