using System.Threading.Tasks;
using ControllerStandIn;
using IO.Swagger.Api;
using IO.Swagger.Client;
using Xunit;

namespace Omega.Tests.Swagger
{
    // The controller client's rule that 006 relies on: a refused call (401: wrong password) and a controller
    // that doesn't answer yet (0: retried while it reboots) both come back as an ApiException with that code.
    public class ApiClientTests
    {
        [Fact]
        public async Task RefusedOrUnansweredCallThrowsApiExceptionWithItsCode()
        {
            string basePath;
            using (var controller = new StandInController("secret"))
            {
                basePath = controller.BasePath;
                var deviceApi = new DeviceApi(new Configuration(new ApiClient(basePath), null, "admin", "admin"));

                var refused = await Assert.ThrowsAsync<ApiException>(() => deviceApi.DeviceConfigApiGetAsyncWithHttpInfo());
                Assert.Equal(401, refused.ErrorCode);
            }

            var afterShutdown = new DeviceApi(new Configuration(new ApiClient(basePath), null, "admin", "secret"));
            var unanswered = await Assert.ThrowsAsync<ApiException>(() => afterShutdown.DeviceConfigApiGetAsyncWithHttpInfo());
            Assert.Equal(0, unanswered.ErrorCode);
        }
    }
}
