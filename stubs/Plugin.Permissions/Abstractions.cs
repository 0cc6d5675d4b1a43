// Stands in for Plugin.Permissions.Abstractions: the permission and status values the app names.
namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Location
    }

    public enum PermissionStatus
    {
        Granted
    }
}
