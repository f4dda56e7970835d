using JaldeMex.Omega.Services.Controllers;
using Xunit;

namespace Omega.Tests.Controllers
{
    /// <summary>
    /// Controller settings. The Controller class itself holds a WPF image (ImageSource field, product image loaded on every
    /// add and load), so Mono can't load it: this test takes the user accounts it is made of.
    /// </summary>
    public class ControllerTests
    {
        [Fact]
        public void ABadUserAccountIsRefusedUntilMended()
        {
            var account = new UserAccount("secret1", "x");

            Assert.NotEmpty(account["UserName"]);
            account.UserName = "john doe!";
            Assert.NotEmpty(account["UserName"]);
            account.UserName = "john_doe-2";
            Assert.Empty(account["UserName"]);

            account.Password = "12345";
            Assert.NotEmpty(account["Password"]);
            account.Password = "123456";
            Assert.Empty(account["Password"]);
            account.RepeatPassword = "654321";
            Assert.NotEmpty(account["RepeatPassword"]);
            Assert.Equal(new[] { "RepeatPassword" }, account.Messages.Keys);

            account.RepeatPassword = "123456";
            Assert.Empty(account["RepeatPassword"]);
            Assert.Empty(account.Messages);
        }
    }
}
