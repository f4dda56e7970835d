/*
 * Declares the client contract that IConnect extends: group-and-name configuration, product
 * registration and lookup, and the client and machine OS identity.
 */
using System;
using VelriVia;

namespace JalraNia
{
    public interface IClient : IDisposable
    {
        string ClientId { get; }
        string GetConfiguration(string group, string name);
        void SetConfiguration(string group, string name, string value);
        IProduct GetProduct(string productCode);
        IProduct RegisterProduct(string productCode, string productVersion, string productLanguage, string platform);
        /// <summary>
        /// Takes an IProduct such as one returned by GetProduct or RegisterProduct.
        /// </summary>
        void UnregisterProduct(IProduct product);
        string MachineOSVersion { get; }
    };

};
