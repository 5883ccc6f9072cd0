/*
 * Declares a delegate type for callbacks that take no arguments and return nothing.
 */
namespace QUADABEX
{
    public delegate void Callback();
}
