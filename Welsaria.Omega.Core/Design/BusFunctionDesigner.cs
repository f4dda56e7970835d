using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Changes made to functions (actuator channels, loads); each change is saved before it returns.
    /// </summary>
    public static class BusFunctionDesigner
    {
        public static void ModifyBusFunction(BusFunction function)
        {
            function.Save();
        }

        /// <summary>
        /// Apply a channel preset to a function (null: no preset): its parameter values go through the activation
        /// processor (a new one, committed here, when none is given), which is committed when commit is set (else the caller commits it)
        /// </summary>
        public static void ApplyPreset(IFunction function, ChannelTypePreset preset, ActivationProcessor processor, bool commit = false)
        {
            function.PresetId = preset?.Id;
            BusDeviceDesigner.ApplyPresetValues(function.GetDevice(), function.GetParameters(true), preset, processor, commit);
        }
    }
}
