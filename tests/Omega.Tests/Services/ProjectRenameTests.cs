using System.IO;
using System.Linq;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.ProjectManagement;
using Xunit;

namespace Omega.Tests.Services
{
    /// <summary>
    /// Renaming a project (ProjectInformationViewModel.SaveProjectExecute). The view model loads under Mono, but its save
    /// stops at its first step, ProjectManagerService.SaveProject, whose SaveProjectBlob names WPF types (its error
    /// dialog): the test takes the steps the rename goes through that load, in its order, and moves the files named as
    /// the edited project's own path, as SaveProjectExecute does.
    /// </summary>
    public partial class ProjectManagerServiceTests
    {
        [Fact]
        public void RenamingAProjectMovesItsOwnFilesNotThoseOfAnotherProjectOfTheSameName()
        {
            // "Villa Rossi" twice (the second typed with a trailing space, trimmed): the second is stored as "Villa Rossi_1"
            var other = CreateAndSave(prefix + "Villa Rossi");
            var edited = CreateAndSave(prefix + "Villa Rossi");
            // the menu's Edit opens the project as listed: its path is the one the list read
            var editedPath = Find(edited.Project.Guid).Path;

            // SaveProjectExecute: saved under the new name, closed, then its files moved
            edited.Project.ProjectName = prefix + "Villa Bianchi";
            Save(edited);
            ProjectManagerService.CloseProject();
            var folder = ConfigSettings.OmegaProjectFolderPath;
            foreach (var file in Directory.EnumerateFiles(folder).Where(f => Path.GetFileNameWithoutExtension(f).Equals(Path.GetFileNameWithoutExtension(editedPath))).ToList())
            {
                File.Move(file, Path.Combine(folder, prefix + "Villa Bianchi" + Path.GetExtension(file)));
            }

            Assert.Equal(Path.Combine(folder, prefix + "Villa Rossi.opf"), Find(other.Project.Guid).Path);
            var renamed = Find(edited.Project.Guid);
            Assert.Equal(Path.Combine(folder, prefix + "Villa Bianchi.opf"), renamed.Path);
            Assert.Equal(prefix + "Villa Bianchi", renamed.Name);
            Assert.Equal(prefix + "Villa Bianchi", Open(renamed).ProjectName);
        }
    }
}
