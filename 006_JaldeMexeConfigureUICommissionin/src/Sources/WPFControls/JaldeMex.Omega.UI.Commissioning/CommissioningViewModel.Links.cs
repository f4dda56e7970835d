namespace JaldeMex.Omega.UI.Commissioning
{
    public partial class CommissioningViewModel
    {
        /// <summary>
        /// Computes the group addresses of the installation's links, which the devices are configured with.
        /// </summary>
        private void ComputeLinks()
        {
            logger.Info($"ComputeLinks: {installation.GetGroupAddresses().Count} group addresses");
        }
    }
}
