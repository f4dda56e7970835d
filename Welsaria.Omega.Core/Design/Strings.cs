namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Text forms of KNX group addresses: "main/middle/sub" (5/3/8 bits).
    /// </summary>
    public static class Strings
    {
        public static string GaToString(this int address)
        {
            return (address >> 11) + "/" + ((address >> 8) & 0x07) + "/" + (address & 0xFF);
        }

        public static int StringToGa(string address)
        {
            var parts = address.Split('/');
            return (int.Parse(parts[0]) << 11) + (int.Parse(parts[1]) << 8) + int.Parse(parts[2]);
        }
    }
}
