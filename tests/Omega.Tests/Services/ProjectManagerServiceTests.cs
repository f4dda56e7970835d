using System;
using System.IO;
using System.Linq;
using System.Reflection;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.ProjectManagement.ProjectInformation;
using JaldeMex.Omega.Services.ProjectManagement.UiState;
using JaldeMex.Omega.Services.Resources;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using Xunit;

namespace Omega.Tests.Services
{
    /// <summary>
    /// Project files through ProjectManagerService. Under Mono, the members whose error branch shows a WPF dialog
    /// (SaveProject, SaveProjectBlob, OpenProject, DuplicateProject) can't be compiled, so the tests take the
    /// members those are made of: SaveBlob of the project blob (the same writer) + SaveProjectMetadata for a save,
    /// OpenCoreDatabase + the project blob reader for an open. The projects are made in the user's project folder
    /// under unique names and removed afterwards.
    /// </summary>
    public class ProjectManagerServiceTests : IDisposable
    {
        private const string ProjectBlobId = "omega-project";
        private readonly string prefix = "omegatest" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public void Dispose()
        {
            ProjectManagerService.CloseProject();
            ProjectManagerService.CurrentProject = null;
            foreach (var file in Directory.GetFiles(ConfigSettings.OmegaProjectFolderPath, prefix + "*"))
            {
                File.Delete(file);
            }
        }

        private OmegaProject CreateAndSave(string name)
        {
            var omegaProject = ProjectManagerService.CreateProject(new Project { ProjectName = name });
            Save(omegaProject);
            return omegaProject;
        }

        private static void Save(OmegaProject omegaProject)
        {
            ProjectManagerService.SaveBlob(omegaProject.Installation, ProjectBlobId, omegaProject.Project);
            ProjectManagerService.SaveProjectMetadata(omegaProject);
        }

        private static Project Open(ProjectMetadata metadata)
        {
            ProjectManagerService.OpenCoreDatabase(metadata);
            try
            {
                return (Project)typeof(ProjectManagerService).GetMethod("LoadDatabaseProjectBlob", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { metadata, InstallationDesigner.GetInstallation() });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static ProjectMetadata Find(Guid id)
        {
            return ProjectManagerService.GetAllProjects().Single(p => p.Id == id);
        }

        [Fact]
        public void CreateSaveCloseAndReopenKeepsTheProjectAndItsFloor()
        {
            var omegaProject = ProjectManagerService.CreateProject(new Project { ProjectName = prefix + "a/b/c" });
            Assert.Equal(Path.Combine(ConfigSettings.OmegaProjectFolderPath, prefix + "abc.opf"), omegaProject.ProjectPath);
            var building = InstallationDesigner.CreateBuilding(omegaProject.Installation, "Building", null);
            var floor = DomainDesigner.CreateChild(building, "Floor 1");
            floor.Description = "ground";
            DomainDesigner.ModifyDomain(floor);
            omegaProject.Project.CustomerName = "Customer";
            omegaProject.Project.Floors = 1;
            Save(omegaProject);
            ProjectManagerService.CloseProject();

            Assert.EndsWith(prefix + "abc_1.opf", CreateAndSave(prefix + "abc").ProjectPath);
            ProjectManagerService.CloseProject();

            var metadata = Find(omegaProject.Project.Guid);
            Assert.Equal(prefix + "a/b/c", metadata.Name);
            Assert.Equal("Customer", metadata.Customer);
            Assert.Equal(1, metadata.NumberOfFloors);
            var project = Open(metadata);
            Assert.Equal(omegaProject.Project.Guid, project.Guid);
            Assert.Equal("Customer", project.CustomerName);
            var reopenedBuilding = InstallationDesigner.GetInstallation().GetBuildings().Single();
            var reopenedFloor = reopenedBuilding.GetChildren().Single();
            Assert.Equal(DomainType.Floor, reopenedFloor.DomainType);
            Assert.Equal(new[] { floor.Id, floor.Parent.Id }, new[] { reopenedFloor.Id, reopenedFloor.Parent.Id });
            Assert.Equal("ground", reopenedFloor.Description);
            Assert.Same(reopenedBuilding, reopenedFloor.Parent);
        }

        [Fact]
        public void EditedInformationIsSavedThenTheProjectIsDeleted()
        {
            var omegaProject = CreateAndSave(prefix + "info");
            omegaProject.Project.CustomerTown = "Town";
            omegaProject.Project.Surface = 120;
            Save(omegaProject);
            var metadata = Find(omegaProject.Project.Guid);
            Assert.Equal(120, metadata.Surface);
            Assert.Equal("Town", Open(metadata).CustomerTown);
            var duplicate = new ProjectInformationViewModel(null) { EditedProjectName = " " + prefix + "info " };
            Assert.Equal(Resources_ProjectManagement.projectInformationModalExistingProjectNameError, duplicate["EditedProjectName"]);

            ProjectManagerService.DeleteProject(metadata);
            Assert.False(File.Exists(metadata.Path));
            Assert.False(File.Exists(Path.ChangeExtension(metadata.Path, ".omd")));
            Assert.Null(ProjectManagerService.CurrentProject);
            Assert.DoesNotContain(ProjectManagerService.GetAllProjects(), p => p.Id == metadata.Id);
        }

        [Fact]
        public void UiStateBlobsAreSavedReadAndTheUnusedOnesCleaned()
        {
            var installation = CreateAndSave(prefix + "blobs").Installation;
            var floor = DomainDesigner.CreateChild(InstallationDesigner.CreateBuilding(installation, "Building", null), "Floor");
            ProjectManagerService.SaveBlob(installation, BlobIdentifiers.GetFloorsUiStateBlobId(floor.Id), new ActuatorUiState(true));
            ProjectManagerService.SaveBlob(installation, BlobIdentifiers.GetFloorsUiStateBlobId(floor.Parent.Id), new ActuatorUiState(true));
            ProjectManagerService.SaveBlob(installation, BlobIdentifiers.GetValidationSelectedToolBlobId(), new ActuatorUiState(false));
            // the actuators of two panels keep their UI state
            LibraryManager.Clear();
            LibraryManager.LoadDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Catalog", "Devices"));
            var actuators = new[] { "Panel 1", "Panel 2" }.Select(name => DomainDesigner.CreateBusDevice(DomainDesigner.CreatePanel(floor.Parent, name),
                LibraryManager.Catalog.Single(p => p.ProductId == "MTN649350"), "Dimmer")).ToList();
            actuators.ForEach(a => ProjectManagerService.SaveBlob(installation, BlobIdentifiers.GetActuatorsUiStateBlobId(a.Id), new ActuatorUiState(true)));

            var state = (ActuatorUiState)ProjectManagerService.GetBlob<ActuatorUiState>(installation, BlobIdentifiers.GetFloorsUiStateBlobId(floor.Id));
            Assert.True(state.ShowDetails);
            Assert.NotEqual(0, installation.GetBlob(BlobIdentifiers.GetFloorsUiStateBlobId(floor.Id)).Last());
            Assert.Null(ProjectManagerService.GetBlob<ActuatorUiState>(installation, "none"));

            typeof(ProjectManagerService).GetMethod("CleanBlobs", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { installation });
            ProjectManagerService.CloseProject();
            Open(ProjectManagerService.GetAllProjects().Single(p => p.Name == prefix + "blobs"));
            var reopened = InstallationDesigner.GetInstallation();
            Assert.NotNull(ProjectManagerService.GetBlob<ActuatorUiState>(reopened, BlobIdentifiers.GetFloorsUiStateBlobId(floor.Id)));
            Assert.Null(reopened.GetBlob(BlobIdentifiers.GetFloorsUiStateBlobId(floor.Parent.Id)));
            Assert.Null(reopened.GetBlob(BlobIdentifiers.GetValidationSelectedToolBlobId()));
            Assert.All(actuators, a => Assert.NotNull(reopened.GetBlob(BlobIdentifiers.GetActuatorsUiStateBlobId(a.Id))));
        }

        [Fact]
        public void UnreadableProjectsAreReportedAndTaggedCorrupted()
        {
            var broken = CreateAndSave(prefix + "broken");
            var empty = ProjectManagerService.CreateProject(new Project { ProjectName = prefix + "empty" });
            ProjectManagerService.SaveProjectMetadata(empty);
            var garbled = CreateAndSave(prefix + "garbled");
            ProjectManagerService.SaveBlob(garbled.Installation, ProjectBlobId, 42);
            ProjectManagerService.CloseProject();
            File.WriteAllText(broken.ProjectPath, "not a project");

            var invalid = Assert.Throws<InvalidProjectException>(() => Open(Find(broken.Project.Guid)));
            Assert.Equal(broken.Project.Guid, invalid.ProjectMetadata.Id);
            var emptyException = Assert.Throws<EmptyProjectException>(() => Open(Find(empty.Project.Guid)));
            Assert.Throws<InvalidProjectException>(() => Open(Find(garbled.Project.Guid)));

            // what ExceptionHandler.HandleException does once it has shown its message
            ProjectManagerService.TagProjectAsCorrupted(invalid.ProjectMetadata);
            ProjectManagerService.TagProjectAsCorrupted(emptyException.ProjectMetadata);
            Assert.True(Find(broken.Project.Guid).IsProjectCorrupted);
            Assert.True(Find(empty.Project.Guid).IsProjectCorrupted);
            Assert.False(Find(garbled.Project.Guid).IsProjectCorrupted);
        }
    }

    public class EventAggregatorTests
    {
        private class Message
        {
            public int Value { get; set; }
        }

        private int received;

        private void OnMessage(Message message)
        {
            received += message.Value;
        }

        [Fact]
        public void PublishedEventsReachSubscribersUntilTheyUnsubscribe()
        {
            var subscription = EventAggregator.Instance.Subscribe<Message>(OnMessage);
            EventAggregator.Instance.Publish(new Message { Value = 2 });
            Assert.Equal(2, received);

            EventAggregator.Instance.UnSubscribe(subscription);
            EventAggregator.Instance.Publish(new Message { Value = 3 });
            Assert.Equal(2, received);
        }
    }
}
