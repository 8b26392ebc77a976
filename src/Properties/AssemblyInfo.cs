using System.Reflection;

[assembly: AssemblyTitle("GaldevioCloud")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Example Software, Inc")]
[assembly: AssemblyProduct("Galdevio Cloud")]
[assembly: AssemblyCopyright("Copyright © Example Software, Inc")]
[assembly: AssemblyTrademark("GALDEVIO_ConvertTCP-CLOUD")]
[assembly: System.Resources.NeutralResourcesLanguage("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("2.0.0.2")]
