/*
 * Declares a parameterless void delegate type for simple callbacks.
 */
namespace LORVETRO
{
    public delegate void Callback();
}
