// The managed bridges of the native parts built as their own projects reach the library's internal CliUtils set
// (ApplicationThread, MtaThread), of which each C++/CLI DLL had its own copy.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Part012")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Part011")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("HostExample")]
