using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Changes made to devices of any kind; each change is saved before it returns.
    /// </summary>
    public static class DeviceDesigner
    {
        /// <summary>
        /// Place the device on the plan of its domain
        /// </summary>
        public static void SetMap(AbstractDevice device, double x, double y)
        {
            device.SetMap(device.Domain, x, y);
            device.Save();
        }

        /// <summary>
        /// Save the changes made to the properties of a device
        /// </summary>
        public static void ModifyDevice(AbstractDevice device)
        {
            device.Save();
        }
    }
}
