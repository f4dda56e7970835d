// Namespaces that files of this project import without using anything of them.
namespace JaldeMex.Omega.Services.Catalog { }
namespace JaldeMex.Omega.MainApplication.Properties { }
