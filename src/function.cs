/*
 * Declares function, a delegate type that takes no arguments and returns nothing.
 */
namespace SydaTia.Game
{
    public delegate void function();
}
