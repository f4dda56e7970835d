using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.Design.Bom;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace JaldeMex.Omega.UI.Design.Bom.Report
{
    public static partial class ReportCreatorHelper
    {
        /// <summary>
        /// Export the group addresses of the installation for ETS (.esf): the project name, then one line per group address
        /// and datapoint, in address order
        /// </summary>
        private static void GroupAddressExportInEsf(string folderPath, OmegaProject project)
        {
            try
            {
                var groupAddresses = project.Installation.GetGroupAddresses()
                    .Distinct(new BusFunctionGroupAddressComparer())
                    .Select(ga => GetNameFromGa(ga))
                    .OrderBy(name => name.Item2)
                    .Select(name => name.Item1);

                string fileName = project.Project.ProjectName + ".esf";

                File.WriteAllLines(Path.Combine(folderPath, fileName), new[] { project.Project.ProjectName }.Concat(groupAddresses), Encoding.UTF8);
            }
            catch (Exception e)
            {
                logger.Error(e, "Error while ESF export of group addresses: {0}", e);
            }
        }
    }
}
