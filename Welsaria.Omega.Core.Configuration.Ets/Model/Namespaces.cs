// Namespaces that files of this project import without using anything of them.
namespace Welsaria.Omega.Core.Configuration.Ets.Model { }
namespace Welsaria.Omega.Domain.Logic { }
namespace Knx.Ets.Sdk.Storage { }
