/*
 * Caches one connection object per product code, product version and language, held in three
 * nested dictionaries keyed in that order. GetIConnect looks up the triple first. On a miss, it
 * makes sure a per-triple folder exists under the storage directory, gets a connection from
 * ConnectFactory for that folder and the current identity data, and stores it so later calls with
 * the same triple reuse it. Guid keys compare by value; version and language strings compare
 * ordinally and case-sensitively.
 */
using System;
using System.Collections.Generic;
using System.IO;

using VelriVia;

namespace JaldeMex.SesuBrick
{
    internal class ConnectDictionary
    {
        /// <summary>
        /// Outer key is the product code, middle key the version, inner key the language; each
        /// level is created only when the first connection for it is added.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<string, Dictionary<string, IConnect>>> _fncConnects = new Dictionary<Guid, Dictionary<string, Dictionary<string, IConnect>>>();
        private readonly DirectoryInfo _fncStoragePath;

        /// <summary>
        /// Takes the default storage folder from Constants.FncStoragePath, which is evaluated once
        /// here at construction.
        /// </summary>
        private ConnectDictionary()
        {
            _fncStoragePath = new DirectoryInfo(Constants.FncStoragePath);
        }

        internal ConnectDictionary(DirectoryInfo fncStoragePath)
        {
            _fncStoragePath = fncStoragePath;
        }

        /// <summary>
        /// Walks the three levels with TryGetValue and returns null as soon as any level lacks its
        /// key, so a miss never throws.
        /// </summary>
        private IConnect CheckIConnectAvailable(Guid productCode, string productVersion, string productLanguage)
        {
            IConnect iConnect = null;

            Dictionary<string, Dictionary<string, IConnect>> productCodeDictionary;
            if (_fncConnects.TryGetValue(productCode, out productCodeDictionary))
            {
                Dictionary<string, IConnect> productVersionDictionary;
                if (productCodeDictionary.TryGetValue(productVersion, out productVersionDictionary))
                {
                    productVersionDictionary.TryGetValue(productLanguage, out iConnect);
                }
            }

            return iConnect;
        }

        internal IConnect GetIConnect(Guid productCode, string productVersion, string productLanguage)
        {
            IConnect iConnect = CheckIConnectAvailable(productCode, productVersion, productLanguage);

            if (iConnect == null)
            {
                // The folder name joins the storage path, the braced upper-case product code, the
                // version and the language with underscores and a backslash separator, e.g.
                // version "1.0" and language "de" give <storage>\{CODE}_1.0_de; Path.Combine over
                // this one-element array returns the string unchanged.
                DirectoryInfo iConnectStoreDir = new DirectoryInfo(Path.Combine(new[] { string.Concat(_fncStoragePath.FullName, @"\", productCode.ToString("B").ToUpper(), "_", productVersion, "_", productLanguage) }));
                // Directory.CreateDirectory does not fail on an existing folder; the check only
                // skips the call.
                if (!iConnectStoreDir.Exists)
                {
                    Directory.CreateDirectory(iConnectStoreDir.FullName);
                }

                iConnect = ConnectFactory.GetConnect(IdentityClient.IdentityData, iConnectStoreDir.FullName);
                // Cached right after creation so the next call with the same triple takes the
                // branch below and reuses this connection.
                AddIConnectToDictionary(iConnect, productCode, productVersion, productLanguage);
            }
            else
            {
                Logger.Info("IConnect exist for ProductCode: " + productCode.ToString("B").ToUpper()
                            + " and ProductVersion: " + productVersion + " and Language Code: " + productLanguage);
                Logger.Info("Use the existing IConnect");
            }

            return iConnect;
        }

        /// <summary>
        /// Reuses whichever levels already exist and builds only the missing ones; Dictionary.Add
        /// throws on a duplicate key, and GetIConnect reaches this method only after the lookup
        /// returned null.
        /// </summary>
        private void AddIConnectToDictionary(IConnect connect, Guid productCode, string productVersion, string productLanguage)
        {
            Dictionary<string, Dictionary<string, IConnect>> productCodeDictionary;
            if (_fncConnects.TryGetValue(productCode, out productCodeDictionary))
            {
                Logger.Info("IConnect dictionary found for ProductCode: " + productCode.ToString("B").ToUpper());
                Dictionary<string, IConnect> productVersionDictionary;
                if (productCodeDictionary.TryGetValue(productVersion, out productVersionDictionary))
                {
                    Logger.Info("IConnect dictionary found for ProductVersion: " + productVersion);
                    // Both outer levels exist here, so only the language entry is added.
                    productVersionDictionary.Add(productLanguage, connect);
                    Logger.Info("Adding IConnect for ProductCode: " + productCode.ToString("B").ToUpper()
                                + " and ProductVersion: " + productVersion + " and LanguageCode: " + productLanguage
                                + " to existing dictionary");
                }
                else
                {
                    Logger.Info("IConnect dictionary not found for ProductVersion: " + productVersion);
                    Dictionary<string, IConnect> tempLanguageDictionary = new Dictionary<string, IConnect>();
                    tempLanguageDictionary.Add(productLanguage, connect);
                    productCodeDictionary.Add(productVersion, tempLanguageDictionary);
                    Logger.Info("Create new IConnect dictionary for ProductCode: " + productCode.ToString("B").ToUpper()
                                + " and ProductVersion: " + productVersion + " and Language Code: " + productLanguage);
                }
            }
            else
            {
                Logger.Info("IConnect dictionary not found for ProductCode: " + productCode.ToString("B").ToUpper());
                // Neither level exists for this product code yet, so the language and version
                // dictionaries are built bottom-up before the outer Add.
                Dictionary<string, IConnect> tempLanguageDictionary = new Dictionary<string, IConnect>();
                tempLanguageDictionary.Add(productLanguage, connect);

                var tempProductVersionDictionary = new Dictionary<string, Dictionary<string,IConnect>>();
                tempProductVersionDictionary.Add(productVersion, tempLanguageDictionary);
                
                _fncConnects.Add(productCode, tempProductVersionDictionary);
                Logger.Info("Create new IConnect dictionary for ProductCode: " + productCode.ToString("B").ToUpper()
                            + " and ProductVersion: " + productVersion + " and Language Code: " + productLanguage);
            }
        }
    }
}
