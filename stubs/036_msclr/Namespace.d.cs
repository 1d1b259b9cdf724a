// Stands in for the namespace `d` of 036_msclr's DLL, which Managed.cs and msclr.interop.cs import;
// none of its members is used, and its contents are not in the repo.
namespace d
{
}
