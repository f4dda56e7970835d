/*
 * Holds a user's profile as strings and string arrays plus a list of SocialIdentities entries.
 * Each value lives in a public field and is also exposed through a property that reads and writes
 * that same field. The constructor fills every member with a starting value. Id, FirstName and
 * LastName start as "none", the other strings start empty and the arrays start with zero length,
 * so a new profile has no null members until one is set.
 */
using System;

namespace JaldeMex.Omega.Services.AppSettings.UserSettings
{
    public class Profile
    {
        /// <summary>
        /// These fields are public, so writing a field or its property changes the same value.
        /// </summary>
        public String _id;
        public String _email;
        public String _firstName;
        public String _lastName;
        public String _companyName;
        public String _partnerId;
        public String _country;
        public String _jobFunction;
        public String _preferredLanguage;
        public String _redirectUrl;
        public String _creationDate;
        public String _street;
        public String _addInfoAddress;
        public String _localityName;
        public String _postalCode;
        public String _prefComEmail;
        public String _cell;
        public String _phone;
        public String _clientId;
        public String _addressLine1;
        public String _addressLine2;
        public String _city;
        public String _zipcode;
        public String _emailOptIn;
        public String _phoneNumber1;
        public String _phoneNumber2;
        public String _userPictureUrl;
        public String _state;
        /// <summary>
        /// Holds SocialIdentities objects, whose own string values start empty.
        /// </summary>
        public SocialIdentities[] _socialIdentities;
        /// <summary>
        /// These three arrays hold plain strings, and nothing here limits their length or content.
        /// </summary>
        public string[] _userAttributes;
        public string[] _applications;
        public string[] _userAccess;

        /// <summary>
        /// Each property only wraps its field, with no check or change on get or set, so null can
        /// be assigned through either route.
        /// </summary>
        public String Id { get => _id; set => _id = value; }
        public String Email { get => _email; set => _email = value; }
        public String FirstName { get => _firstName; set => _firstName = value; }
        public String LastName { get => _lastName; set => _lastName = value; }
        public String CompanyName { get => _companyName; set => _companyName = value; }
        public String PartnerId { get => _partnerId; set => _partnerId = value; }
        public String Country { get => _country; set => _country = value; }
        public String JobFunction { get => _jobFunction; set => _jobFunction = value; }
        public String PreferredLanguage { get => _preferredLanguage; set => _preferredLanguage = value; }
        public String RedirectUrl { get => _redirectUrl; set => _redirectUrl = value; }
        public String CreationDate { get => _creationDate; set => _creationDate = value; }
        public String Street { get => _street; set => _street = value; }
        public String AddInfoAddress { get => _addInfoAddress; set => _addInfoAddress = value; }
        public String LocalityName { get => _localityName; set => _localityName = value; }
        public String PostalCode { get => _postalCode; set => _postalCode = value; }
        public String PrefComEmail { get => _prefComEmail; set => _prefComEmail = value; }
        public String Cell { get => _cell; set => _cell = value; }
        public String Phone { get => _phone; set => _phone = value; }
        public String ClientId { get => _clientId; set => _clientId = value; }
        public String AddressLine1 { get => _addressLine1; set => _addressLine1 = value; }
        public String AddressLine2 { get => _addressLine2; set => _addressLine2 = value; }
        public String City { get => _city; set => _city = value; }
        public String Zipcode { get => _zipcode; set => _zipcode = value; }
        public String EmailOptIn { get => _emailOptIn; set => _emailOptIn = value; }
        public String PhoneNumber1 { get => _phoneNumber1; set => _phoneNumber1 = value; }
        public String PhoneNumber2 { get => _phoneNumber2; set => _phoneNumber2 = value; }
        public String UserPictureUrl { get => _userPictureUrl; set => _userPictureUrl = value; }
        public String State { get => _state; set => _state = value; }
        public SocialIdentities[] SocialIdentities { get => _socialIdentities; set => _socialIdentities = value; }
        public string[] UserAttributes { get => _userAttributes; set => _userAttributes = value; }
        public string[] Applications { get => _applications; set => _applications = value; }
        public string[] UserAccess { get => _userAccess; set => _userAccess = value; }

        /// <summary>
        /// After this runs, code that reads a new profile can loop over the arrays and call string
        /// methods on every value without a null check, until someone assigns null.
        /// </summary>
        public Profile()
        {
            // The "none" value here and in the two name fields differs from the empty default of
            // the other strings, so a check on these three must compare against "none", not "".
            Id = "none";
            Email = "";
            FirstName = "none";
            LastName = "none";
            CompanyName = "";
            PartnerId = "";
            Country = "";
            JobFunction = "";
            PreferredLanguage = "";
            RedirectUrl = "";
            CreationDate = "";
            Street = "";
            AddInfoAddress = "";
            LocalityName = "";
            PostalCode = "";
            PrefComEmail = "";
            Cell = "";
            Phone = "";
            ClientId = "";
            AddressLine1 = "";
            AddressLine2 = "";
            City = "";
            Zipcode = "";
            EmailOptIn = "";
            PhoneNumber1 = "";
            PhoneNumber2 = "";
            UserPictureUrl = "";
            State = "";
            // Zero-length arrays rather than null, so a foreach over them on a new profile runs
            // zero times instead of throwing.
            SocialIdentities = new SocialIdentities[0];
            UserAttributes = new String[0];
            Applications = new String[0];
            UserAccess = new String[0];
        }
    }
}
