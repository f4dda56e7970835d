// Stand-in for the licence record of ActBrickDotNetWrapper, with the fields part 016 reads; the refusing stand-in never fills one.
namespace ActBrickDotNetWrapper
{
    public enum EnumFulfillmentType
    {
        SHORTCODE,
        TIMEBOMB
    }

    public struct TSLicenseInfo
    {
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public string PartNumber { get; set; }
        public string ActivationId { get; set; }
        public string FulfillmentId { get; set; }
        public string EntitlementId { get; set; }
        public string OwnerEmail { get; set; }
        public string UserEmail { get; set; }
        public int TrustedBits { get; set; }
        public bool IsDisabledStatus { get; set; }
        public EnumFulfillmentType FulfillmentType { get; set; }
    }
}
