using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.Omega.Services.AppSettings
{
    /// <summary>
    /// Country of the customer of a project (None: not given yet, the project has only its old index)
    /// </summary>
    public enum CountryEnum
    {
        None,
        Unknown,
        Germany,
        Austria,
        Switzerland,
        France,
        Italy,
        Denmark,
        Sweden,
        Norway,
        Turkey,
        Poland,
        Finland,
        Russia,
        Spain,
        Portugal,
        Chile,
        Belgium,
        Australia,
        Mexico,
        Columbia,
        Brazil
    }

    /// <summary>
    /// A customer country as the project information lists it: its name (see Country) and its enum
    /// </summary>
    public class CountryTemp
    {
        private static readonly List<CountryTemp> customerCountries = new List<CountryTemp>
        {
            new CountryTemp(string.Empty, CountryEnum.Unknown),
            new CountryTemp(Country.Germany, CountryEnum.Germany),
            new CountryTemp(Country.Austria, CountryEnum.Austria),
            new CountryTemp(Country.Switzerland, CountryEnum.Switzerland),
            new CountryTemp(Country.France, CountryEnum.France),
            new CountryTemp(Country.Italy, CountryEnum.Italy),
            new CountryTemp(Country.Denmark, CountryEnum.Denmark),
            new CountryTemp(Country.Sweden, CountryEnum.Sweden),
            new CountryTemp(Country.Norway, CountryEnum.Norway),
            new CountryTemp(Country.Turkey, CountryEnum.Turkey),
            new CountryTemp(Country.Poland, CountryEnum.Poland),
            new CountryTemp(Country.Finland, CountryEnum.Finland),
            new CountryTemp(Country.Russia, CountryEnum.Russia),
            new CountryTemp(Country.Spain, CountryEnum.Spain),
            new CountryTemp(Country.Portugal, CountryEnum.Portugal),
            new CountryTemp(Country.Chile, CountryEnum.Chile),
            new CountryTemp(Country.Belgium, CountryEnum.Belgium),
            new CountryTemp(Country.Australia, CountryEnum.Australia),
            new CountryTemp(Country.Mexico, CountryEnum.Mexico),
            new CountryTemp(Country.Columbia, CountryEnum.Columbia),
            new CountryTemp(Country.Brazil, CountryEnum.Brazil)
        };

        private readonly string name;
        private readonly CountryEnum country;

        private CountryTemp(string name, CountryEnum country)
        {
            this.name = name;
            this.country = country;
        }

        /// <summary>
        /// Countries a customer can be in, the first one empty
        /// </summary>
        /// <returns></returns>
        public static List<CountryTemp> GetCustomerCountries()
        {
            return customerCountries;
        }

        public static CountryTemp GetCountryByEnum(CountryEnum country)
        {
            return customerCountries.FirstOrDefault(c => c.country == country) ?? customerCountries[0];
        }

        /// <summary>
        /// Country of a project saved with the index of the country in the list
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static CountryTemp GetCountryFromOldIndex(int index)
        {
            return index > 0 && index < customerCountries.Count ? customerCountries[index] : customerCountries[0];
        }

        public CountryEnum ToEnum()
        {
            return country;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
