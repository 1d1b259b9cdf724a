// The native-code parts built as their own projects use the library's internal shared helpers (the CliUtils
// set, the msclr interop helpers), of which each original DLL carried its own copy.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Part011")]
