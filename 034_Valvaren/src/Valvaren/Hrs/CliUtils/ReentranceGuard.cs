/*
 * Holds the counter that ReentranceCheck increments through a ref return.
 */
namespace Valvaren.Hrs.CliUtils
{
    class ReentranceGuard
    {
        private int _token;

        public ref int Token { get { return ref _token; } }

        public ReentranceGuard()
        {
        }
    }
}
