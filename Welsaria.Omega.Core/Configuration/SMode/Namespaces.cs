// Namespaces of the S-Mode configuration that the parts import and that hold nothing they use yet. A namespace only
// exists in the assembly through a type, hence one internal marker each.
namespace Welsaria.Omega.Core.Configuration.SMode.WiringCheck { internal static class NamespaceMarker { } }
