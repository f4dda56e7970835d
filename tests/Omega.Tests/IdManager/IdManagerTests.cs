using ActBrickDotNetWrapper;
using JaldeMex.SoftwareUpdate;
using Xunit;

namespace Omega.Tests.IdManager
{
    public class IdManagerTests
    {
        [Fact]
        public void RefusedLicenceComesBackAsIdManagerException()
        {
            string code = string.Format("0x{0:x}", ActBrickWrapper.Refused);

            var first = Assert.Throws<IdManagerException>(() => JaldeMex.SoftwareUpdate.IdManager.ReadOneLicensingIds());
            Assert.Equal("calling ActInitialize: wrapperResult was " + code, first.Message);
            Assert.Empty(JaldeMex.SoftwareUpdate.IdManager.FullCodeIds);

            // the refused wrapper is kept: a second read is refused at its next call
            var second = Assert.Throws<IdManagerException>(() => JaldeMex.SoftwareUpdate.IdManager.ReadOneLicensingIds());
            Assert.Equal("ReadNodeLockedLicenseInfos: ActGetBrickVersion returned " + code, second.Message);
        }
    }
}
