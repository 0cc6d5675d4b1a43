/*
 * Decides whether location tracking may start and reports the outcome through the
 * startLocationService callback. It checks permission first. If permission is missing and has not
 * been requested yet, it either shows a one-time introduction alert whose button asks for
 * permission, or asks directly when the introduction was shown before. HasPermission and
 * AskPermission wrap the Permissions plugin and turn any exception into a logged false.
 */
using MideNex.Common.Attributes;
using MideNex.Core.Interfaces;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using Plugin.Permissions;
using System;
using System.Threading.Tasks;
using MideNex.Core.Services;
using MideNex.Shared.Interfaces;
using Plugin.Permissions.Abstractions;

namespace MideNex.Services.Location
{
    [RegisterInterfaceAsLazySingleton]
    public class LocationPermissionService : ILocationPermissionService
    {
        [MvxInject]
        public ISettingsService SettingsService { get; set; }

        [MvxInject]
        public ILogger LogManager { get; set; }
        
        public async Task CanStartLocationService(bool askedForLocationPermission, Action<bool> startLocationService)
        {
            var hasLocationPermission = await HasPermission(Permission.Location);

            // Permission is requested only when it is missing and the caller has not asked before;
            // otherwise only the current state is reported.
            if (!hasLocationPermission && !askedForLocationPermission)
            {
                //request permission
                askedForLocationPermission = true;

                if (!SettingsService.ShowedPermissionIntroduction)
                {
                    var userInteraction = MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>();

                    userInteraction.Alert(
                        "Deze app kan met uw locatie informatie automatisch de juiste baan selecteren. Wij zullen u nu vragen om toestemming hiervoor."
                        , async () =>
                        {
                            // The flag is stored before asking, so the introduction is not shown
                            // again even if the user denies permission.
                            SettingsService.ShowedPermissionIntroduction = true;
                            await AskPermission(Permission.Location);
                            // AskPermission's return value is not used; permission is read again
                            // so the reported state matches the system's current status.
                            hasLocationPermission = await HasPermission(Permission.Location);
                            if (hasLocationPermission)
                                startLocationService(true);
                        }, "Locatie", "Ok");
                } 
                else
                {
                    // The introduction was already shown, so the request goes out directly without
                    // an alert.
                    await AskPermission(Permission.Location);
                    hasLocationPermission = await HasPermission(Permission.Location);
                    if (hasLocationPermission)
                        startLocationService(true);
                }
            }            
            else
            {
                if (hasLocationPermission)
                    startLocationService(true);
            }
                // Runs only when permission is not granted, and before the alert callback has run
                // when the introduction is shown.
                if (!hasLocationPermission)
                    startLocationService(false);
        }
        
        private async Task<bool> HasPermission(Permission permissionType)
        {
            try
            {
                // Only Granted counts; any other status, or an exception from the plugin, yields
                // false.
                return (await CrossPermissions.Current.CheckPermissionStatusAsync(permissionType)).Equals(PermissionStatus.Granted);
            }
            catch(Exception ex)
            {
                LogManager.Debug($"Failed to check {permissionType} permission for score card");
                return false;
            }
        }

        private async Task<bool> AskPermission(Permission permissionType)
        {
            // Starts empty so that a failed request still leaves a valid dictionary for the check
            // below.
            var results = new System.Collections.Generic.Dictionary<Permission, PermissionStatus>();

            try
            {
                results = await CrossPermissions.Current.RequestPermissionsAsync(permissionType);
            }
            catch (Exception ex)
            {
                LogManager.Debug($"Failed to request {permissionType} permission for score card");
            }
            
            // Returns false when the request threw, or when the status for this permission is
            // absent or is not Granted.
            return (results.ContainsKey(permissionType) && results[permissionType].Equals(PermissionStatus.Granted));
        }
    }
}
