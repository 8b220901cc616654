using System;
using UnityEngine;
using PELDERIX = GlobalSlot.PELDERIX;

namespace NE.Slot
{
    /// <summary>
    /// Asks for the runtime permission a service needs. Only Android has runtime permissions; elsewhere every
    /// service is granted at once.
    /// </summary>
    public static class PermissionManager
    {
        public enum Services
        {
            GOOGLE_AUTH,
            FREE_CHARGE
        }

        /// <summary>
        /// The callback gets NO_ERROR when granted, NOT_ALLOWED_PERMISSION when the player refuses.
        /// </summary>
        public static void CheckPermission(Services service, Action<int> callback)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                callback(PELDERIX.NO_ERROR);
                return;
            }

            string permission = service == Services.GOOGLE_AUTH ? "android.permission.GET_ACCOUNTS" : "android.permission.READ_PHONE_STATE";
            AndroidPermissions.Request(permission, granted =>
            {
                callback(granted ? PELDERIX.NO_ERROR : ErrorCode.NOT_ALLOWED_PERMISSION);
            });
        }
    }
}
