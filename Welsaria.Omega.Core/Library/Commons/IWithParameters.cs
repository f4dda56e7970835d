using System.Collections.Generic;

namespace Welsaria.Omega.Core.Library.Commons
{
    /// <summary>
    /// A library item that holds parameters, shown in sections: a product or a channel type.
    /// </summary>
    public interface IWithParameters
    {
        IList<Parameter> Parameters { get; }

        IList<Section> Sections { get; }
    }
}
