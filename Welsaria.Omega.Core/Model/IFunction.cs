using System.Collections.Generic;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Products;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// A function that takes part in links: a channel of a bus device or a load.
    /// </summary>
    public interface IFunction
    {
        int Id { get; }
        string Name { get; }

        /// <summary>
        /// The product channel behind the function
        /// </summary>
        Channel Channel { get; }

        AbstractDevice Device { get; }
        int DeviceId { get; }

        /// <summary>
        /// Bus for a channel of a bus device, Power for a load
        /// </summary>
        FunctionType FunctionType { get; }
        FunctionDirection Direction { get; }
        ChannelTypePreset Preset { get; }
        string PresetId { get; set; }
        bool IsLinked { get; }

        AbstractDevice GetDevice();
        List<IFunction> GetConnectedFunctions();
        IEnumerable<Datapoint> GetDatapoints();
        List<Link> GetLinks();
        bool IsInLink();
        BusParameter GetParameter(string parameterId, bool withAdvanced);
        List<BusParameter> GetParameters(bool withAdvanced);
        void Save();
    }
}
