/*
 * Parses a reply's JSON text into the packet type T and, when resultCode is COMMON_SUCCESS, runs
 * two shared checks: a scheduled-maintenance notice and daily quest progress. Error replies are
 * still parsed and exposed through Data but skip both checks.
 */
using UnityEngine;

namespace NetworkNamespace {
    public static class Server {
        public static string Address { get { return "server"; } }
    }
}

public class ResponseHandler<T> where T : ResponsePacket {
    public T Data { get; private set; }

    public ResponseHandler(NetworkResponse response) {
        // JsonUtility leaves any member missing from the text at its default, so Data reflects
        // only what the server sent.
        Data = JsonUtility.FromJson<T>(response.dataAsText);

        if (Data.resultCode == ErrorCode.COMMON_SUCCESS) {
            CheckMaintenance();
            CheckQuestProgressNotification();
        }
    }

    private void CheckMaintenance() {
        // The flag is set only when a popup button is pressed, so the notice can reappear on later
        // replies until then. Login and tournament-result replies never show it.
        if (Data.maintenanceNotify.isMaintenanceSoon && !GlobalData.DidNotifyMaintenanceSchedule) {
            if (typeof(T) == typeof(NET_Login_S2C) || typeof(T) == typeof(NET_GetTournamentResult_S2C)) {
                return;
            }

            System.DateTime startTime = System.Convert.ToDateTime(Data.maintenanceNotify.beginTime).ToUniversalTime();
            System.DateTime endTime = System.Convert.ToDateTime(Data.maintenanceNotify.endTime).ToUniversalTime();
            // The minutes are truncated, then 1 is added. A start 30.5 minutes away gives
            // (int)30.5 + 1 = 31. The duration is truncated with nothing added.
            var beforeMinutes = (int)startTime.Subtract(System.DateTime.UtcNow).TotalMinutes + 1;
            var maintenanceMinutes = (int)endTime.Subtract(startTime).TotalMinutes;
            PopupManager.Instance.OpenSystemPopup(SystemPopupTypes.MaintenanceNotice, beforeMinutes.ToString(), maintenanceMinutes.ToString(),
                (btnIndex) => {
                    GlobalData.DidNotifyMaintenanceSchedule = true;
                }
            );
        }
    }
    
    private void CheckQuestProgressNotification() {
        if (Data.dailyQuestNotify.Count > 0) {
            // The BaseType test matches only direct subclasses of NET_Spin_S2C. Spin replies add
            // to quest progress, while every other type only triggers the notification.
            if (typeof(T) == typeof(NET_Spin_S2C) ||
                typeof(T).BaseType == typeof(NET_Spin_S2C) ||
                typeof(T) == typeof(NET_Spin25_S2C)) {
                QuestProgressManager.AddQuestProgress(Data.dailyQuestNotify);
            }
            else {
                QuestProgressManager.NotifyQuestProgress(Data.dailyQuestNotify);
            }
        }
    }
}
