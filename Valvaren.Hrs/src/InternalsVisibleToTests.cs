// The test project reaches the library's internal classes (CliUtils, the stand-ins in stubs/).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
