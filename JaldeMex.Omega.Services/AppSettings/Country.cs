/*
 * Holds fixed country display strings, each written as the native name followed by the English
 * name in parentheses, such as "Deutschland (Germany)".
 */
namespace JaldeMex.Omega.Services.AppSettings
{
    /// <summary>
    /// Only constants are declared, and a const is copied into the code that reads it, so callers
    /// in other assemblies keep old text until rebuilt.
    /// </summary>
    public class Country
    {
        public const string Germany = "Deutschland (Germany)";
        public const string Austria = "Österreich (Austria)";
        public const string Switzerland = "Suisse (Switzerland)";
        /// <summary>
        /// Where both names match, the name still appears twice to keep the shared pattern.
        /// </summary>
        public const string France = "France (France)";
        public const string Italy = "Italia (Italy)";
        public const string Denmark = "Danmark (Denmark)";
        public const string Sweden = "Sverige (Sweden)";
        public const string Norway = "Norge (Norway)";
        public const string Turkey = "Türkiye (Turkey)";
        public const string Poland = "Polska (Poland)";
        public const string Finland = "Suomi (Finland)";
        public const string Russia = "Российская (Russia)";
        public const string Spain = "España (Spain)";
        public const string Portugal = "Portugal (Portugal)";
        public const string Chile = "Chile (Chile)";
        public const string Belgium = "Belgique (Belgium)";
        public const string Australia = "Australia (Australia)";
        public const string Mexico = "México (Mexico)";
        public const string Columbia = "Columbia (Columbia)";
        public const string Brazil = "Brasil (Brazil)";
    }
}
