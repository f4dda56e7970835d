using System.Reflection;

// Version of the software (ConfigSettings.DefaultApplicationVersion): shown in the application menu and recorded in the draft project of the user-device test mode.
[assembly: AssemblyVersion("1.0.1.0")]
