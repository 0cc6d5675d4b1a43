// Stands in for Plugin.Permissions: every permission the app checks or asks for is granted, as on a phone where the person allowed it.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current => PermissionsImplementation.Current;
    }

    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(PermissionStatus.Granted);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions) =>
            Task.FromResult(permissions.Distinct().ToDictionary(p => p, p => PermissionStatus.Granted));

        /// <summary>
        /// The activity hands on the answer of the system dialog; requests are answered at once
        /// here, so nothing waits for it. The results are Android's grant values.
        /// </summary>
        public void OnRequestPermissionsResult<TGrant>(int requestCode, string[] permissions, TGrant[] grantResults)
        {
        }
    }
}
