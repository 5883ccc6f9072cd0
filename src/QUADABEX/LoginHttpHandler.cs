/*
 * Uses LoginHTTPHandler_Clone as NetSingleton's type argument, and the private constructor stops
 * direct construction.
 */
namespace QUADABEX
{
    public class LoginHTTPHandler : NetSingleton<LoginHTTPHandler_Clone>
    {
        private LoginHTTPHandler()
        {
        }
    }
}
