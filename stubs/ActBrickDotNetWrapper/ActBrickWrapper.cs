// Stand-in for ActBrickDotNetWrapper, the .NET wrapper of the ActBrick licence brick that part 016 reads
// licences through. The brick can't be had; this stand-in acts as a licence server that always refuses:
// every call returns Refused and no licence is ever found. It makes no key and lets nothing pass.
namespace ActBrickDotNetWrapper
{
    public class ActBrickWrapper
    {
        // The stand-in's own error code, returned by every call.
        public const uint Refused = 0x80000001;

        public ActBrickWrapper(string productName, string productVersion, int languageId)
        {
        }

        public uint ActInitialize()
        {
            return Refused;
        }

        public uint ActGetBrickVersion(ref string brickVersion)
        {
            return Refused;
        }

        public uint ActGetTSLicenseInfo(ref TSLicenseInfo[] licenseInfos, ref uint entries)
        {
            entries = 0;
            return Refused;
        }
    }
}
