using System;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.UI.Commissioning
{
    public partial class CommissioningViewModel
    {
        /// <summary>
        /// Computes the group addresses of the installation's links, which the devices are configured with.
        /// </summary>
        private void ComputeLinks()
        {
            var progress = new SyncProgress();
            progress.Report(Tuple.Create(ComputationStep.GroupAddresses, 0));
            var count = installation.GetGroupAddresses().Count;
            progress.Report(Tuple.Create(ComputationStep.GroupAddresses, 100));
            logger.Info($"ComputeLinks: {count} group addresses");
        }
    }
}
