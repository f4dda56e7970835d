/*
 * Stores one start/stop pair of strings as get/set properties, with a copy constructor for
 * duplicating an existing entry.
 */
namespace JaldeMex.Omega.Services.AppSettings.PreferencesSettings
{
    public class PreferencesUnusableGroupAddress
    {
        #region private members

        private string start;
        private string stop;
        #endregion private members

        #region public members
        /// <summary>
        /// Both bounds start as empty strings rather than null.
        /// </summary>
        public PreferencesUnusableGroupAddress()
        {
            start = "";
            stop = "";
        }
        /// <summary>
        /// Copies both fields from the given instance; strings are immutable, so the copy shares no
        /// changeable state with its source. A null argument throws NullReferenceException.
        /// </summary>
        public PreferencesUnusableGroupAddress(PreferencesUnusableGroupAddress _preferencesUnusableGroupAddress)
        {
            start = _preferencesUnusableGroupAddress.start;
            stop = _preferencesUnusableGroupAddress.stop;
        }
        public string Start
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }
        public string Stop
        {
            get
            {
                return stop;
            }
            set
            {
                stop = value;
            }
        }
        #endregion public members
    }
}
