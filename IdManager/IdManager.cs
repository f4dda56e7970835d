/*
 * Collects license records from the node-locked and floating readers, merges them and files each
 * record's fulfillment id into exactly one of five public lists. ReadOneLicensingIds replaces all
 * five lists with new empty ones before reading, so the lists hold only the latest call's results
 * and are meant to be read after it returns. An IdManagerException from either reader propagates
 * and leaves the lists empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Principal;

namespace JaldeMex.SoftwareUpdate
{
    public static class IdManager
    {
        public static List<string> FullCodeIds { get; set; }
        public static List<string> ShortCodeIds { get; set; }
        public static List<string> TrialIds { get; set; }
        public static List<string> DisabledIds { get; set; }
        public static List<string> UntrustedIds { get; set; }

        public static void ReadOneLicensingIds()
        {
            FullCodeIds = new List<string>();
            ShortCodeIds = new List<string>();
            TrialIds = new List<string>();
            DisabledIds = new List<string>();
            UntrustedIds = new List<string>();

            var lic1 = OneLicNodeLockedReader.ReadNodeLockedLicenseInfos();
            var lic2 = OneLicFloatingReader.ReadFloatingLicenseInfos();

            // merge the results
            lic1 = lic1.Union(lic2).ToList();

            // now process the license infos, filing the ids in our lists.
            foreach (var o in lic1)
            {
                // Checks run in order and the first match wins, so an untrusted license that is
                // also disabled goes to UntrustedIds. Trust needs TrustedBits to equal exactly
                // 0x7; for example, 0x5 fails.
                if (o.TrustedBits != 0x7) // this EXISTING license is not valid on this machine.
                {
                    // The hex trust value is appended to the id, so a value of 0x5 yields an entry
                    // shaped like id(0x5).
                    UntrustedIds.Add(o.FulfillmentId + @"(" + string.Format("0x{0:x}", o.TrustedBits) + ")");
                }
                else if (o.IsDisabledStatus)
                {
                    DisabledIds.Add(o.FulfillmentId);
                }
                else if (o.IsShortCodeFulfillment)
                {
                    ShortCodeIds.Add(o.FulfillmentId);
                }
                else if (o.IsTrialFulfillment)
                {
                    TrialIds.Add(o.FulfillmentId);
                }
                else
                {
                    FullCodeIds.Add(o.FulfillmentId);
                }
            }
        }
    }
}
