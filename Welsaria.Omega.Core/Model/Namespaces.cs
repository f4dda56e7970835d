// Namespaces of the core that the parts import and that hold nothing they use yet. A namespace only exists in the
// assembly through a type, hence one internal marker each.
namespace Welsaria.Omega.Core.Model.Contracts { internal static class NamespaceMarker { } }
namespace Welsaria.Omega.Core.Model.UiLink { internal static class NamespaceMarker { } }
namespace Welsaria.Omega.Core.Summary { internal static class NamespaceMarker { } }
namespace Welsaria.Omega.Core.Persistence { internal static class NamespaceMarker { } }
namespace Welsaria.Omega.Core.Tools { internal static class NamespaceMarker { } }
namespace Welsaria.Omega.Core.Data { internal static class NamespaceMarker { } }
