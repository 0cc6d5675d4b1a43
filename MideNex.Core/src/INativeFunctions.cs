/*
 * Single-method contract that places a call from a name and a phone number.
 */
namespace MideNex
{
    public interface INativeFunctions
    {
        void MakeCall(string name,string phoneNumber);
    }
}
