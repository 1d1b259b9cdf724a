// A namespace that 005's ContextSpineLabel imports and that 026 declares (Valvaren.Hrs.Services.*);
// declared here, empty, so the importing file compiles while 026 is not yet in the build.
namespace Valvaren.Hrs.Services
{
}
