// Namespaces that 005's files import and that other parts (006's Valvaren.Hrs.Sal, 024's
// Valvaren.Hrs.License, 026's Valvaren.Hrs.Services.*) declare; declared here, empty, so the importing files compile while those
// parts are not yet in the build.
namespace Valvaren.Hrs.Sal
{
}

namespace Valvaren.Hrs.License
{
}

namespace Valvaren.Hrs.Services
{
}
