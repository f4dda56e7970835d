using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Input;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.AppSettings.PreferencesSettings;
using JaldeMex.Omega.Services.AppSettings.PreferencesView;
using JaldeMex.Omega.Services.Resources;
using Konami;
using Omega.Tests.Topology;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Model;
using Xunit;
using Settings = JaldeMex.Omega.Services.AppSettings.ConfigSettings.ConfigSettings;

namespace Omega.Tests.Catalogs
{
    /// <summary>
    /// The preferences screen at its default level, which writes each change to the user's Preferences.json, where a new
    /// project takes them.
    /// The file the machine had is put back afterwards.
    /// </summary>
    public class PreferencesTests : IDisposable
    {
        private readonly string user = "omegatest-" + Guid.NewGuid().ToString("N");
        private readonly string file = Path.Combine(Settings.UserDataFolder, Settings.PreferencesFileName);
        private readonly byte[] original;

        public PreferencesTests()
        {
            original = File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        public void Dispose()
        {
            if (original != null)
                File.WriteAllBytes(file, original);
            else if (File.Exists(file))
                File.Delete(file);
            Preferences.Instance.Initialize("none");
        }

        [Fact]
        public void ChangedPreferencesPersistAndLoadAgainThenDefaultsAreRestored()
        {
            Preferences.Instance.Initialize(user);
            var viewModel = new PreferencesViewModel(PreferencesLevel.Default);
            viewModel.SelectedLanguage = LanguageHelper.GetLanguageNames()[LanguageLocalization.French];
            viewModel.SelectedCatalog = Country.France;
            viewModel.UpSpares.Execute(null);
            viewModel.UpSpares.Execute(null);
            viewModel.SelectedGrpAddressScheme = GrpAdrRulesHelper.GetGrpSchemeFromId(GroupAddressScheme.Incremental);
            viewModel.UnusableGaStart = "01/2/3";
            viewModel.UnusableGaStop = "1/2/10";
            Assert.Equal("", viewModel["UnusableGaStop"]);
            viewModel.CompanyName = "ACME";

            Preferences.Instance.Initialize(user);
            var saved = Preferences.Instance.Infos;
            Assert.Equal(new[] { "fr-FR", "FR", "Incremental", "1/2/3", "1/2/10", "ACME" },
                new[] { saved.Language, saved.Catalog, saved.SelectedGrpAddressScheme, saved.UnusableGroupAddress.Start, saved.UnusableGroupAddress.Stop, saved.CompanyName });
            Assert.Equal(10, saved.Spares);
            var reloaded = new PreferencesViewModel(PreferencesLevel.Default);
            Assert.Equal(new[] { "Français (French)", Country.France, "1/2/3", "1/2/10", "ACME" },
                new[] { reloaded.SelectedLanguage, reloaded.SelectedCatalog, reloaded.UnusableGaStart, reloaded.UnusableGaStop, reloaded.CompanyName });
            Assert.Equal(10, reloaded.Spares);

            reloaded.DefaultPreviousPreferences.Execute(null);
            Preferences.Instance.Initialize(user);
            saved = Preferences.Instance.Infos;
            Assert.Equal(0, saved.Spares);
            Assert.Equal(new[] { "", "", Resources_Preferences.txtDefaultCompanyName }, new[] { saved.UnusableGroupAddress.Start, saved.UnusableGroupAddress.Stop, saved.CompanyName });
            Assert.Equal(LanguageHelper.GetIdFromLanguageName(LanguageHelper.GetLanguageName(CultureInfo.InstalledUICulture)), saved.Language);
            Assert.Equal(CatalogHelper.GetCatalogIdFromCountry(CatalogHelper.GetCountryFromCulture(CultureInfo.InstalledUICulture.ToString())), saved.Catalog);
        }

        [Fact]
        public void UnusableGroupAddressRangeIsChecked()
        {
            Preferences.Instance.Initialize(user);
            var viewModel = new PreferencesViewModel(PreferencesLevel.Project, new PreferencesUser());

            // 2/0/0 is the group address after 1/7/255
            viewModel.UnusableGaStart = "2/0/0";
            viewModel.UnusableGaStop = "1/7/255";
            Assert.Equal(Resources_Preferences.msgErrorStartUpperThanStop, viewModel["UnusableGaStop"]);
            viewModel.UnusableGaStop = "2/0/1";
            Assert.Equal("", viewModel["UnusableGaStop"]);
            viewModel.UnusableGaStop = "2/8/1";
            Assert.Equal(Resources_Preferences.msgErrorWrongKnxFormat, viewModel["UnusableGaStop"]);
            viewModel.UnusableGaStop = "";
            Assert.Equal(Resources_Preferences.msgErrorSetGroupAddress, viewModel["UnusableGaStop"]);
        }

        [Fact]
        public void TheLinksOfANewProjectSkipTheUnusableGroupAddresses()
        {
            Preferences.Instance.Initialize(user);
            var viewModel = new PreferencesViewModel(PreferencesLevel.Default);
            viewModel.UnusableGaStart = "1/0/2";
            viewModel.UnusableGaStop = "1/0/3";

            using (var project = new TopologyProject())
            {
                var zone = DomainDesigner.CreateChild(project.Building, "Zone");
                var sensor = DomainDesigner.CreateBusDevice(zone, TopologyProject.Product("MTN6215-0310"), "Sensor");
                LinkDesigner.AddConnectionMember(LinkDesigner.CreateLink(zone, "Link"), new BusLinkMember(sensor.GetFunctions()[0]));

                // the push-button's two datapoints: 1/0/1, then the first address after the range
                Assert.Equal(new[] { "1/0/1", "1/0/4" }, project.Installation.GetGroupAddresses().Select(g => g.Address.GaToString()));
            }
        }

        [Fact]
        public void UnsetLanguageIsACultureAndTheAdminCodeNeedsItsWholeSequence()
        {
            Assert.Equal("en-US", new CultureInfo(new PreferencesUser { Language = "" }.Language).Name);

            var code = new KonamiCode();
            Assert.False(code.IsCompletedBy(Key.U));
            Assert.False(code.IsCompletedBy(Key.G));
            Assert.False(code.IsCompletedBy(Key.P));
            Assert.False(code.IsCompletedBy(Key.U));
            Assert.True(code.IsCompletedBy(Key.G));
        }

        [Theory]
        [InlineData("fi-FI", CountryCode.FI)]
        [InlineData("es-MX", CountryCode.MX)]
        [InlineData("nb-NO", CountryCode.NO)]
        [InlineData("pt-BR", CountryCode.BR)]
        public void ACountrysCultureGivesItsCatalog(string culture, CountryCode code)
        {
            Assert.Equal(code, CatalogHelper.GetCatalogLocalizationFromCulture(new CultureInfo(culture)));
            Assert.NotEqual(CatalogHelper.AllCountries, CatalogHelper.GetCountryFromCulture(culture));
        }
    }
}
