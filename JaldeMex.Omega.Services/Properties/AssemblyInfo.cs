using System.Reflection;

// Version of the software (ConfigSettings.DefaultApplicationVersion): projects record it, and the catalog import refuses a catalog made for a newer one.
[assembly: AssemblyVersion("1.0.1.0")]
