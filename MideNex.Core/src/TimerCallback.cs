/*
 * Internal delegate taking one object state, usable only within this assembly.
 */
namespace MideNex
{
    internal delegate void TimerCallback(object state);
}
