/*
 * Holds one license record, copied field by field from the library's TSLicenseInfo. IdManager
 * reads only FulfillmentId, TrustedBits and the three flags when filing ids.
 */
namespace JaldeMex.SoftwareUpdate
{
    internal class OneLicInfo
    {
        public string ProductName { get; set; }
        public string Version { get; set; }
        public string PartNumber { get; set; }
        public string ActivationId { get; set; }
        public string FulfillmentId { get; set; }
        public string EntitlementId { get; set; }
        public string OwnerEmail { get; set; }
        public string UserEmail { get; set; }
        /// <summary>
        /// IdManager compares this against 0x7 exactly.
        /// </summary>
        public int TrustedBits { get; set; }
        public bool IsDisabledStatus { get; set; }
        public bool IsShortCodeFulfillment { get; set; }
        public bool IsTrialFulfillment { get; set; }
    }
}
