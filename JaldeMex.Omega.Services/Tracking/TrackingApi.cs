/*
 * Exposes the tracking service's REST endpoints for users, projects and devices as static async
 * calls. Each method builds a URL from the static URI chain rooted at TrackingService.BaseUrl,
 * sends the request through TrackingAuthHelper, and turns the HTTP status into a return value or
 * an exception. Existence checks turn 404 into false, project deletion treats 404 as already done,
 * and project creation turns 404 into UserNotFoundException. Any other non-success status raises
 * HttpRequestException with the status code and reason phrase.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using JaldeMex.Omega.Services.Tracking.Exceptions;
using JaldeMex.Omega.Services.Tracking.Models;

namespace JaldeMex.Omega.Services.Tracking
{
    public class TrackingApi
    {
        /// <summary>
        /// Static readonly fields are set once, when the class is first used, so
        /// TrackingService.BaseUrl is read only at that moment.
        /// </summary>
        private static readonly string BaseUri = TrackingService.BaseUrl;
        /// <summary>
        /// Each URI extends the previous one, so a base of X gives X/api, then X/api/user,
        /// X/api/project and X/api/device.
        /// </summary>
        private static readonly string ApiUri = BaseUri + "/api";
        private static readonly string UserUri = ApiUri + "/user";
        private static readonly string ProjectUri = ApiUri + "/project";
        private static readonly string DeviceUri = ApiUri + "/device";

        /* USER HANDLING */

        public static async Task<bool> GetUserExistsByIdAsync(string userId)
        {
            var response = await TrackingAuthHelper.GetAsync($"{UserUri}/exist/{userId}");

            // The 404 test must come before IsSuccessStatusCode, because 404 is also a failure
            // status and would otherwise throw instead of returning false.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return false;
            }

            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"Server error during GET user {userId} (HTTP {response.StatusCode}: {response.ReasonPhrase}");
            }

            return true;
        }

        public static async Task CreateUserAsync(UserModel user)
        {
            // Creation posts to the bare user URI, while an update puts the user's UserGuid in the
            // path.
            var response = await TrackingAuthHelper.PostAsync(UserUri, user.GetDtoFromModel());
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"Server error during POST user (HTTP {response.StatusCode}: {response.ReasonPhrase}");
            }
        }

        public static async Task UpdateUserAsync(UserModel user)
        {
            var response = await TrackingAuthHelper.PutAsync($"{UserUri}/{user.UserGuid}", user.GetDtoFromModel());
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"Server error during PUT user {user.UserGuid} (HTTP {response.StatusCode}: {response.ReasonPhrase}");
            }
        }

        /* PROJECT HANDLING */

        public static async Task<bool> GetProjectExistsByIdAsync(string projectId)
        {
            var response = await TrackingAuthHelper.GetAsync($"{ProjectUri}/exist/{projectId}");

            // As with users, a missing project is an ordinary false result rather than an error.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return false;
            }

            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"Server error during GET project {projectId} (HTTP {response.StatusCode}: {response.ReasonPhrase}");
            }

            return true;
        }

        public static async Task CreateProjectAsync(string userId, ProjectModel project)
        {
            // The project is posted under the user's id, and a 404 from this call is raised as
            // UserNotFoundException before the generic failure check.
            var response = await TrackingAuthHelper.PostAsync($"{ProjectUri}/{userId}", project.GetDtoFromModel());

            if (response.StatusCode == HttpStatusCode.NotFound)
                throw new UserNotFoundException();

            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"Server error during POST project (HTTP {response.StatusCode}: {response.ReasonPhrase}");

        }

        public static async Task UpdateProjectAsync(ProjectModel project)
        {
            // The target project is chosen by ProjectGuid in the path, and the body is the DTO
            // built from the same model.
            var response = await TrackingAuthHelper.PutAsync($"{ProjectUri}/{project.ProjectGuid}", project.GetDtoFromModel());

            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"Server error during PUT project {project.ProjectGuid} (HTTP {response.StatusCode}: {response.ReasonPhrase}");
        }

        public static async Task DeleteProjectAsync(string projectId)
        {
            // Returning on 404 means deleting an already-removed project, or deleting it twice,
            // completes without error.
            var response = await TrackingAuthHelper.DeleteAsync($"{ProjectUri}/{projectId}");

            // In this case, the 404 is quite normal
            if (response.StatusCode == HttpStatusCode.NotFound)
                return;

            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"Server error during DELETE project {projectId} (HTTP {response.StatusCode}: {response.ReasonPhrase}");

        }


        /* DEVICE HANDLING */

        public static async Task AddDevicesToProjectAsync(string projectId, List<DeviceDto> devices)
        {
            // The whole list is sent in one POST to the project's device URI, so an empty list
            // still makes a request.
            var response = await TrackingAuthHelper.PostAsync($"{DeviceUri}/{projectId}", devices);

            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"Server error during POST devices on project {projectId} (HTTP {response.StatusCode}: {response.ReasonPhrase}");
            }
        }
    }


}
