// Namespaces that files of this project import without using anything of them.
namespace JaldeMex.Omega.Services.Assets { }
namespace JaldeMex.Omega.Services.Controllers.DevelcoAM335.SoftwarePairing { }
namespace JaldeMex.Omega.Services.Controllers.EnOceanECO200 { }
namespace JaldeMex.Omega.Services.Ws { }
namespace JaldeMex.Omega.Services.Ws.OmegaDemo { }
namespace JaldeMex.Omega.Services.Ws.OmegaUnknown { }
namespace JaldeMex.Omega.Common.Interfaces { }
namespace Omega.Core.Library.Protocol.Fieldbus.Knx { }
namespace JaldeMex.eConfigure.Omega.KNX.EtsCommunication.Models { }
namespace JaldeMex.Omega.UI.Commissioning.Common { }
namespace JaldeMex.Omega.UI.Commissioning.Widgets { }
namespace JaldeMex.Omega.UI.Commissioning.CommissionHelpers.DaliHelpers { }
