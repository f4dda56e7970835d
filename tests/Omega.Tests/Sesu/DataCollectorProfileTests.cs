using System;
using JaldeMex.SesuDataCollectorBrick;
using Microsoft.Win32;
using Xunit;

namespace Omega.Tests.Sesu
{
    [Collection("Sesu")]
    public class DataCollectorProfileTests
    {
        private readonly SesuFixture _fixture;

        public DataCollectorProfileTests(SesuFixture fixture)
        {
            _fixture = fixture;
            SesuFixture.SetServerUrl(_fixture.Server.Url);
        }

        private static SesuDataCollectorProfile Profile(Guid code) => new SesuDataCollectorProfile(code, "1.0");

        [Fact]
        public void ItemsAndGroupsAreKeptRemovedAndUploaded()
        {
            Guid code = Guid.NewGuid();
            SesuDataCollectorProfile profile = Profile(code);
            profile.CreateProfileData("Usage", "Long", new string('v', 2500));
            profile.CreateProfileData("Usage", "Empty", "");
            profile.CreateProfileData("Usage", "Gone", "1");
            profile.CreateProfileData("Other", "Gone", "1");
            profile.RemoveProfileDataValue("Usage", "Gone");
            profile.RemoveProfileDataGroup("Other");
            Assert.Equal("#empty", profile.GetProfileDataValue("Usage", "Empty"));

            profile.UploadProfileData();

            var usage = _fixture.Server.Profile(code.ToString("B").ToUpperInvariant())["Usage"];
            Assert.Equal(SesuDataCollectorProfile.MaxProfileDataValueLength, usage["Long"].Length);
            Assert.Equal("#empty", usage["Empty"]);
            Assert.False(usage.ContainsKey("Gone"));
            Assert.True(string.IsNullOrEmpty(profile.GetProfileDataValue("Other", "Gone")));
        }

        [Fact]
        public void SesuGroupsAreReservedForSesuAndNamesAreNeeded()
        {
            SesuDataCollectorProfile profile = Profile(Guid.NewGuid());
            Assert.Throws<ArgumentException>(() => profile.CreateProfileData("generaldata", "a", "b"));
            Assert.Throws<ArgumentException>(() => profile.RemoveProfileDataGroup("HardwareData"));
            Assert.Throws<ArgumentNullException>(() => profile.GetProfileDataValue("Usage", null));

            SesuDataCollectorProfile sesu = Profile(new Guid("{5F8E992A-9492-471C-A412-684A0CAFAE44}"));
            sesu.CreateProfileData("SesuSettings", "a", "b");
            Assert.Equal("b", sesu.GetProfileDataValue("SesuSettings", "a"));
        }

        [Fact]
        public void WithoutTheUpdateKeyTheProductionServerIsUsed()
        {
            SesuDataCollectorProfile profile = Profile(Guid.NewGuid());
            Registry.LocalMachine.DeleteSubKeyTree(SesuDataCollectorProfile.FncUrlRegistryKeyName, false);
            try
            {
                Assert.Equal(SesuDataCollectorProfile.ProductionFncUrl, profile.GetServer());
            }
            finally
            {
                SesuFixture.SetServerUrl(_fixture.Server.Url);
            }
        }
    }
}
