/*
 * Holds the user name, password and repeated password for an account form and validates them
 * through IDataErrorInfo. The indexer runs when a binding asks for one property's error, returns
 * that message, and also records or clears it in the Messages dictionary keyed by property name,
 * raising a Messages change so views can show every collected error. Validating Password raises a
 * RepeatPassword change, so a bound confirmation field is checked again against the new password.
 * Error returns null, so there is no object-level error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.Resources;

namespace JaldeMex.Omega.Services.Controllers
{
    public class UserAccount : NotifyPropertyChangedBase, IDataErrorInfo
    {
        private string userName;
        private string password;
        private string repeatPassword;
        /// <summary>
        /// Keyed by property name, with at most one message per field.
        /// </summary>
        private readonly Dictionary<string, string> messages;

        /// <summary>
        /// The password comes first in the argument list. RepeatPassword starts empty, so the match
        /// check fails until the password is typed again.
        /// </summary>
        public UserAccount(string pass, string user)
        {
            UserName = user;
            Password = pass;
            RepeatPassword = "";

            messages = new Dictionary<string, string>();
        }

        public UserAccount()
        {
            messages = new Dictionary<string, string>();
        }

        public string UserName
        {
            get { return userName; }
            set
            {
                if (userName != value)
                {
                    userName = value;
                    OnPropertyChanged(nameof(UserName));

                }
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                if (password != value)
                {
                    password = value;
                    OnPropertyChanged(nameof(Password));

                }
            }
        }

        public string RepeatPassword
        {
            get { return repeatPassword; }
            set
            {
                if (repeatPassword != value)
                {
                    repeatPassword = value;
                    OnPropertyChanged(nameof(RepeatPassword));

                }
            }
        }

        public string Error
        {
            get { return null; }

        }

        public Dictionary<string, string> Messages
        {
            get { return messages; }
        }

        /// <summary>
        /// Keeps the existing message if the field already has one; the Messages change is raised
        /// either way.
        /// </summary>
        private void AddErrorMessage(string field, string error)
        {
            if (!Messages.ContainsKey(field))
            {
                Messages.Add(field, error);
            }

            OnPropertyChanged(nameof(Messages));
        }

        private void RemoveErrorMessage(string field)
        {
            if (Messages.ContainsKey(field))
            {
                Messages.Remove(field);
            }

            OnPropertyChanged(nameof(Messages));
        }


        /// <summary>
        /// Returns an empty string when the value is valid or the name is not one of the three
        /// validated properties.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string error = string.Empty;
                switch (columnName)
                {
                    case "UserName":

                        // Cleared first so the stored message always reflects the current value's
                        // check.
                        RemoveErrorMessage("UserName");
                        // A null UserName makes both lifted comparisons false and passes. For
                        // example, a 21-character name fails the length rule, while a 3-character
                        // name containing a space passes the length rule and then fails the
                        // pattern.
                        if (UserName?.Length < 2 || UserName?.Length > 20)
                        {
                            error = Resources_Preferences.txtLoginLength;
                            AddErrorMessage("UserName", error);
                        }
                        else
                        {
                            if (UserName != null && !Regex.IsMatch(UserName, "^[a-zA-Z0-9-_]+$"))
                            {
                                error = Resources_Preferences.txtLoginCharacters;
                                AddErrorMessage("UserName", error);
                            }
                        }

                        break;

                    case "Password":

                        // Accepts 6 to 20 characters; a null password passes for the same
                        // lifted-comparison reason.
                        if (Password?.Length < 6 || Password?.Length > 20)
                        {
                            error = Resources_Preferences.txtPasswordLength;
                            AddErrorMessage("Password", error);
                        }
                        else
                        {
                            RemoveErrorMessage("Password");
                        }

                        OnPropertyChanged(nameof(RepeatPassword));

                        break;

                    case "RepeatPassword":

                        // Ordinal comparison in which two nulls count as equal.
                        if (!string.Equals(RepeatPassword, Password))
                        {
                            error = Resources_Preferences.txtDifferentPasswords;
                            AddErrorMessage("RepeatPassword", error);
                        }
                        else
                        {
                            RemoveErrorMessage("RepeatPassword");
                        }
                        break;
                }

                return error;
            }


        }
    }
}
