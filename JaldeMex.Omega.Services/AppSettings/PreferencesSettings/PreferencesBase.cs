/*
 * Holds the top level of a preferences document: a type label plus a list of per-user entries,
 * both exposed as plain get/set properties over private fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NLog;

namespace JaldeMex.Omega.Services.AppSettings.PreferencesSettings
{
    public class PreferencesBase
    {
        #region private members

        private string _TYPE;
        private List<PreferencesUser> _USERS;

        #endregion private members

        #region public members

        public string TYPE
        {
            get
            {
                return _TYPE;
            }
            set
            {
                _TYPE = value;
            }
        }
        public List<PreferencesUser> USERS
        {
            get
            {
                return _USERS;
            }
            set
            {
                _USERS = value;
            }
        }
        /// <summary>
        /// A new instance is labelled "User Settings" with USERS left null rather than empty, so
        /// callers must assign a list before adding users.
        /// </summary>
        public PreferencesBase()
        {
            TYPE = "User Settings";
            USERS = null;
        }
        #endregion public members
    }
}
