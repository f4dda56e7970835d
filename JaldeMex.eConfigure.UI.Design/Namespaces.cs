// Namespaces that files of this project import without using anything of them.
namespace JaldeMex.eConfigure.Services { }
namespace JaldeMex.Omega.Services.TopologyManagement { }
namespace JaldeMex.Omega.Services.CatalogManagement { }
namespace Welsaria.Omega.Core.Library.rec.Markup { }
namespace JaldeMex.Omega.UI.Design.Common { }
namespace JaldeMex.Omega.UI.Design.Controls.Services { }
namespace JaldeMex.Omega.KNX.Controls.OmegaProduct { }
