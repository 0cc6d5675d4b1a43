using MideNex.Common.Attributes;

namespace MideNex.Users.Application
{
    /// <summary>
    /// Class to determine the Users.Application assembly
    /// </summary>
    public class UsersApplicationAssemblyReference : AssemblyReference
    {
    }
}
