using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.Tracking;
using JaldeMex.Omega.Services.Tracking.Helpers;
using JaldeMex.Omega.Services.Tracking.Local;
using Omega.Tests.Topology;
using Xunit;

namespace Omega.Tests.Tracking
{
    /// <summary>
    /// Tracking through TrackingService, sent to a tracking stand-in on the address that Config/tracking_config.sec gives
    /// (127.0.0.1). The queue is the user's local one: actions other runs left there are sent too, so the stand-in answers
    /// every request and the tests look only for their own user and project.
    /// </summary>
    public class TrackingServiceTests
    {
        /// <summary>
        /// The tracking server: keeps "METHOD path body" of each request; answers 404 to "exist" queries, the status given to
        /// project creations, 200 to the rest
        /// </summary>
        private sealed class TrackingStandIn : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
            public HttpStatusCode ProjectCreation = HttpStatusCode.OK;

            public TrackingStandIn()
            {
                listener.Prefixes.Add(TrackingService.BaseUrl.TrimEnd('/') + "/");
                listener.Start();
                Task.Run(Serve);
            }

            private async Task Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    string path = context.Request.Url.AbsolutePath;
                    Requests.Enqueue($"{context.Request.HttpMethod} {path} {body}");
                    context.Response.StatusCode = (int)(path.Contains("/exist/") ? HttpStatusCode.NotFound
                        : context.Request.HttpMethod == "POST" && path.StartsWith("/api/project/") ? ProjectCreation : HttpStatusCode.OK);
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                listener.Stop();
                listener.Close();
            }
        }

        private static async Task<bool> Eventually(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(100);
            }
            return condition();
        }

        private static void ProcessActions() => Task.Run(() => TrackingService.Instance.ProcessActions()).Wait();

        private static string TrackProject(TopologyProject project)
        {
            Preferences.Instance.Infos.UserId = "omegatest-user-" + Guid.NewGuid().ToString("N");
            project.AddDevice("MTN649204", "Actuator");
            TrackingService.Instance.TrackUser();
            TrackingService.Instance.TrackUpdateProject(ProjectManagerService.CurrentProject.Project);
            return ProjectManagerService.CurrentProject.Project.Guid.ToString();
        }

        [Fact]
        public async Task AUserAndAProjectWithItsDevicesAreQueuedWhileTheServerIsDownAndSentOnceItAnswers()
        {
            using (var project = new TopologyProject())
            {
                Assert.StartsWith("http://127.0.0.1:", TrackingService.BaseUrl);
                string projectGuid = TrackProject(project);

                ProcessActions();
                Assert.NotNull(LocalTrackingService.Instance.GetActionByProjectId(projectGuid));

                using (var server = new TrackingStandIn())
                {
                    ProcessActions();
                    Assert.True(await Eventually(() => server.Requests.Any(r => r.StartsWith("POST /api/device/" + projectGuid))));
                    Assert.Contains(server.Requests, r => r.StartsWith("POST /api/user ") && r.Contains(Preferences.Instance.Infos.UserId));
                    Assert.Contains(server.Requests, r => r.StartsWith("POST /api/project/" + Preferences.Instance.Infos.UserId) && r.Contains(projectGuid));
                    Assert.Contains(server.Requests, r => r.StartsWith("POST /api/device/" + projectGuid) && r.Contains("MTN649204") && r.Contains("NotConfigured"));
                    Assert.True(await Eventually(() => !LocalTrackingService.Instance.ActionsToProcess()));
                }
            }
        }

        [Fact]
        public async Task AProjectTheServerFailsToTakeStaysQueued()
        {
            using (var project = new TopologyProject())
            using (var server = new TrackingStandIn { ProjectCreation = HttpStatusCode.InternalServerError })
            {
                string projectGuid = TrackProject(project);

                ProcessActions();

                Assert.True(await Eventually(() => server.Requests.Any(r => r.StartsWith("POST /api/project/" + Preferences.Instance.Infos.UserId))));
                Assert.True(await Eventually(() => LocalTrackingService.Instance.GetActionByProjectId(projectGuid) != null));
                Assert.DoesNotContain(server.Requests, r => r.StartsWith("POST /api/device/" + projectGuid));
                Assert.Contains(server.Requests, r => r.StartsWith("POST /api/user ") && r.Contains(Preferences.Instance.Infos.UserId));
            }
        }

        [Fact]
        public void AFailedOpenFreesTheLockForTheNextAccess()
        {
            string file = Path.GetTempFileName();
            try
            {
                Assert.ThrowsAny<IOException>(() => new SynchronizedAccess(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "a.json")));
                Assert.True(Task.Run(() => { using (new SynchronizedAccess(file)) { } }).Wait(TimeSpan.FromSeconds(5)));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
