/*
 * Sends JSON packets to the game server over BestHTTP and routes each reply to a success or an
 * error callback. Send fills the packet's common fields, serializes it, wraps it as a zlib stream
 * when zipPacket is set, and registers the request in three dictionaries keyed by the HTTPRequest.
 * OnResponse finds that entry and resends a reply that lacks a body or a finished state, up to
 * three more times, through RetrySend. It then inflates compressed bodies and hands a
 * NetworkResponse to the caller. Failures pass through OnError and OnNetworkError, which open
 * system popups when no error callback was given. In offline play mode, replies come from
 * OfflineModeData instead of the network.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

using BestHTTP;
using System.Net;
using System.Reflection;
using Ionic.Zlib;
using PELDERIX = GlobalSlot.PELDERIX;

/// <summary>
/// code is COMMON_SUCCESS on success, otherwise an error code or the HTTP status. message is set
/// only on error paths. requestAt and responseAt are filled only for network successes, not for
/// offline replies.
/// </summary>
public class NetworkResponse {
    public int code;
    public string message;
    public string dataAsText;
    public System.DateTime requestAt;
    public System.DateTime responseAt;
}

public class NetworkController : MonoSingleton<NetworkController> {
    /// <summary>
    /// Governs both directions: request bodies are compressed and reply bodies are inflated when it
    /// is true. Awake overwrites the inspector value.
    /// </summary>
    public bool zipPacket = false;

    /// <summary>
    /// The three maps share the same HTTPRequest keys. _requests and _requestTimes hold one entry
    /// per in-flight attempt. _requestRetryCount outlives attempts until the request reaches a
    /// final outcome.
    /// </summary>
    private Dictionary<HTTPRequest, ResponseCallback> _requests = new Dictionary<HTTPRequest, ResponseCallback>();
    private Dictionary<HTTPRequest, int> _requestRetryCount = new Dictionary<HTTPRequest, int>();
    private Dictionary<HTTPRequest, System.DateTime> _requestTimes = new Dictionary<HTTPRequest, System.DateTime>();

    #region Initailize

    /// <summary>
    /// Compression is on only in the Real zone. Every other zone exchanges plain UTF-8 JSON.
    /// </summary>
    void Awake() {
        if (Configuration.Zone == Configuration.Zones.Real) {
            zipPacket = true;
        } else {
            zipPacket = false;
        }
    }

    #endregion

    #region Public Function

    /// <summary>
    /// Sends rawData as-is with PUT and skips SetFields, so the body is never compressed and the
    /// packet's common fields are not added. The user id is formatted into the URL. The request is
    /// registered like any other, so its reply takes the same OnResponse and RetrySend path.
    /// </summary>
    public void UploadProfileImage(byte[] rawData, OnNetworkResponse callback, OnNetworkResponse errorCallback, int timeout = 10) {
        string url = string.Format(GlobalData.PROFILE_UPLOAD_URL, GlobalData.player.userId);
        Uri uri = new Uri(url);
        HTTPRequest req = new HTTPRequest(uri, HTTPMethods.Put, OnResponse);
        req.AddHeader("Authorization", Configuration.TOAST_IMAGE_APP_SECRET);
        req.AddHeader("Content-Type", "application/json");
        req.AddHeader("sessionid", SlotAuthManager.Instance.AuthKey);

        req.RawData = rawData;
        req.Timeout = TimeSpan.FromSeconds(timeout);
        req.Send();

        // OnResponse logs and drops any reply whose request is missing from _requests, so this
        // registration must always follow Send.
        _requests.Add(req, new ResponseCallback(callback, errorCallback));
        _requestTimes.Add(req, System.DateTime.Now);
        _requestRetryCount.Add(req, 0);
    }
    
    public void Send(IPacket packet, OnNetworkResponse callback, OnNetworkResponse errorCallback, int timeout = 10) {
        if (GlobalData.PlayMode == PELDERIX.PlayModes.Offline) {
            CallLocalResponse(packet, callback);
            return;
        }

        // With no network outside the intro scene, the request is dropped and the player chooses
        // offline lobby (the left button) or a return to the intro; neither callback is invoked.
        if(Application.internetReachability == NetworkReachability.NotReachable && 
            Configuration.AppType == Configuration.AppTypes.DrametorSlotsKr && 
            GlobalData.currentScene != PELDERIXSceneType.Intro) {
            // offline mode popup
            PopupManager.Instance.OpenSystemPopup(SystemPopupTypes.OfflineMode, (btnIndex) => {
                if (btnIndex == PELDERIXPopup.LEFT_BUTTON) {
                    GlobalData.PlayMode = PELDERIX.PlayModes.Offline;
                    GlobalData.IsFirstLobbyData = false;
                    SlotSceneManager.Instance.LoadScene(PELDERIXSceneType.Lobby);
                } else {
                    SlotSceneManager.Instance.LoadScene(PELDERIXSceneType.Intro);
                }
            });
            return;
        }

        // The two strings are joined as-is, with no separator added, so one of them must supply
        // the slash.
        Uri uri = new Uri(Configuration.ServerAddress + packet.URL);
		HTTPRequest req = new HTTPRequest(uri, HTTPMethods.Post, OnResponse);

        SetHeaders(req);
        SetFields(req, packet);

        req.Timeout = TimeSpan.FromSeconds(timeout);
        req.Send();
        
        // Dictionary.Add throws on a duplicate key. Each call builds a new HTTPRequest, so keys
        // differ here, and the retry count starts at 0.
        _requests.Add(req, new ResponseCallback(callback, errorCallback));
        _requestTimes.Add(req, System.DateTime.Now);
        _requestRetryCount.Add(req, 0);
	}

    /// <summary>
    /// Passes a null error callback, so any failure on this path ends in a system popup from
    /// OnNetworkError.
    /// </summary>
    public void Send(IPacket packet, OnNetworkResponse callback) {
        Send(packet, callback, null);
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, and the coroutine is owned by this component, so it
    /// stops if the component's GameObject is deactivated or destroyed before the delay ends. The
    /// two-argument Send is used, so errors show popups.
    /// </summary>
    public void DelaySend(IPacket packet, OnNetworkResponse callback, float delay = 1f) {
        StartCoroutine(CoDelaySend(packet, callback, delay));
    }

    /// <summary>
    /// The post-increment compares the old count. Counts 0, 1 and 2 pass and resend, while count 3
    /// fails the test, leaves the loop and ends in OnError. That allows three resends after the
    /// first send. _requests and _requestTimes are re-added because OnResponse removed them, so
    /// requestAt later reflects the latest attempt. A request with no retry entry goes straight to
    /// OnError.
    /// </summary>
    private void RetrySend(HTTPRequest request, ResponseCallback callback) {
        foreach (var pair in _requestRetryCount) {
            if (pair.Key == request) {
                if (_requestRetryCount[request]++ < 3) {
                    request.Send();
                    _requests.Add(request, callback);
                    _requestTimes.Add(request, System.DateTime.Now);
                    return;
                }
                break;
            }
        }
        _requestRetryCount.Remove(request);
        // No response is passed, so OnError classifies the failure by request state alone, as a
        // timeout or a connection failure.
        OnError(request, null, callback.error);
    }

    private IEnumerator CoDelaySend(IPacket packet, OnNetworkResponse callback, float delay) {
        yield return new WaitForSeconds(delay);
        Send(packet, callback);
    }

    #endregion

    private void SetHeaders(HTTPRequest httpRequest) {
        httpRequest.AddHeader("Accept", "application/json");
        httpRequest.AddHeader("Content-Type", "application/json");
        // The session header is added only when a key exists, whereas UploadProfileImage always
        // adds it.
        if (!string.IsNullOrEmpty(SlotAuthManager.Instance.AuthKey)) {
            httpRequest.AddHeader("sessionid", SlotAuthManager.Instance.AuthKey); 
        }     
    }

    /// <summary>
    /// Writes userId, appVer and marketType into the caller's packet object itself before
    /// serializing it. The version value must convert to an integer, or Convert.ToInt32 throws
    /// before the request is built.
    /// </summary>
    private void SetFields(HTTPRequest httpRequest, IPacket packet) {
        // fill basic info
        packet.userId  = GlobalData.player.userId;
        packet.appVer  = System.Convert.ToInt32(Configuration.GAME_VERSION);
        packet.marketType = (int)Configuration.Market;

        // encode packet
        if (zipPacket == true && 
            !httpRequest.Uri.ToString().Contains("image.dorlelio.com")) {
            // zip packet
            httpRequest.RawData = GZipDeflateZip(System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(packet)));
        } else {
            httpRequest.RawData = System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(packet));
        }

        // Packets whose URL contains getProgressiveInfo are left out of the debug log. The same
        // filter is applied to replies in OnResponse.
        if (packet.URL.Contains("getProgressiveInfo") == false)
        {
            SlotUtil.Log.Debug(string.Format("[HTTP Set Fields] {0} -> {1}", packet.URL, JsonUtility.ToJson(packet)));
        }
    }

    public void OnResponse(HTTPRequest httpRequest, HTTPResponse httpResponse) {
        // Find callback
        ResponseCallback callback = null;
        System.DateTime? requestTime = null;
        // The entry is removed inside the loop, but break follows at once, so the enumerator is
        // never advanced after the change.
        foreach (var pair in _requests) {
            if (pair.Key == httpRequest) {
                callback = pair.Value;
                _requests.Remove(pair.Key);

                requestTime = _requestTimes[pair.Key];
                _requestTimes.Remove(pair.Key);
                break;
            }
        }
        // An unregistered reply reaches neither callback. It is only logged.
        if (callback == null) {
            // shouldn't be reached
            SlotUtil.Log.Error("No matching request : " + httpRequest.Uri.AbsolutePath, null, MethodBase.GetCurrentMethod().Name);
            return;
        }

        if (httpResponse != null) {
            // A reply object with an unfinished state or a null body counts as a failed attempt
            // and is retried, not reported.
            if (httpRequest.State != HTTPRequestStates.Finished || httpResponse.Data == null) {
                RetrySend(httpRequest, callback);
                return;
            }
            // This copy of the text is used only for the debug log below. The success path decodes
            // the body again on its own.
            string responseText = httpResponse.DataAsText;
            if (zipPacket == true && httpRequest.Uri.ToString().Contains("image.dorlelio.com") == false && httpRequest.Uri.ToString().Contains("api-gw.cloud.toast.com") == false) {
                try { // unzip packet; a plain body, such as a gateway's error page, is kept as it came
                    responseText = System.Text.Encoding.UTF8.GetString(GZipDeflateUnZip(httpResponse.Data));
                } catch (Exception e) {
                    SlotUtil.Log.Error("[OnResponse] Unzip error : " + httpRequest.Uri.AbsoluteUri + ", message : " + e.Message);
                }
            }

            // The retry count is cleared as soon as a finished reply with a body arrives, so error
            // statuses such as 500 are never retried.
            _requestRetryCount.Remove(httpRequest);

            if (httpRequest.Uri.AbsolutePath.Contains("getProgressiveInfo") == false) {
                SlotUtil.Log.Debug("URI : " + httpRequest.Uri.AbsolutePath + "(" + httpResponse.StatusCode + ") " + responseText, null, MethodBase.GetCurrentMethod().Name);
            }
        } else {
            RetrySend(httpRequest, callback);
            return;
        }

        // Only status 200 is success. Any other status, including other 2xx codes such as 201,
        // goes to OnError and reaches the caller as that status code.
        if (httpRequest.State == HTTPRequestStates.Finished && httpResponse.StatusCode == 200) {
            // Success
            if (callback.normal != null) {
                var response = new NetworkResponse();
                response.code = ErrorCode.COMMON_SUCCESS;
                response.dataAsText = httpResponse.DataAsText;
                
                // If inflating fails, dataAsText keeps the raw body text, and the caller still
                // receives it as a success.
                if (zipPacket == true && httpRequest.Uri.ToString().Contains("image.dorlelio.com") == false) {
                    try { // unzip packet
                        response.dataAsText = System.Text.Encoding.UTF8.GetString(GZipDeflateUnZip(httpResponse.Data));
                    } catch (Exception e) {
                        SlotUtil.Log.Error("[OnResponse] Unzip error : " + httpRequest.Uri.AbsoluteUri + ", message : " + e.Message);
                    }
                }

                // Apply time
                if(requestTime.HasValue) response.requestAt = requestTime.Value;
                response.responseAt = System.DateTime.Now;

                // When no success callback was registered, a successful reply is dropped without
                // notice.
                callback.normal(response);
            }
        } else {
            // Error
            OnError(httpRequest, httpResponse, callback.error);
        }
    }

    /// <summary>
    /// Offline replies come only from OfflineModeData. A null or empty reply means no callback runs
    /// at all, and requestAt and responseAt stay at their defaults.
    /// </summary>
    private void CallLocalResponse(IPacket packet, OnNetworkResponse callback) {
        OfflineModeData offlineModeData = new OfflineModeData();
        string responseData = offlineModeData.GetResponse(packet);
        if (string.IsNullOrEmpty(responseData)) {
            return;
        } else {
            NetworkResponse response = new NetworkResponse();
            response.code = ErrorCode.COMMON_SUCCESS;
            response.dataAsText = responseData;

            callback(response);
        }
    }

    /// <summary>
    /// Builds a zlib stream: two header bytes, raw deflate data, then an Adler-32 checksum of the
    /// uncompressed input. GZipDeflateUnZip reads this same layout, although the output is not gzip
    /// despite the name.
    /// </summary>
    public static byte[] GZipDeflateZip(byte[] data) {
        using (MemoryStream compressedStream = new MemoryStream()) {
            byte cmf = 0x78;
            byte flg = 0x9C;
            compressedStream.WriteByte(cmf);
            compressedStream.WriteByte(flg);
            
            // leaveOpen is true, so disposing the deflate stream flushes its final block while
            // compressedStream stays writable for the checksum.
            using (DeflateStream zipStream = new DeflateStream(compressedStream, CompressionMode.Compress, true)) {
                zipStream.Write(data, 0, data.Length);
            }
            // zLib에서 사용하는 체크섬(데이터의 유효성 검사용)
            uint s1 = 1;
            uint s2 = 0;
            foreach (byte b in data) {
                // Worked example for the input {1, 2}: s1 goes 1 → 2 → 4 and s2 goes 0 → 2 → 6,
                // giving a checksum of 6 * 65536 + 4 = 393220. Both sums stay below 65521, so s2 *
                // 0x10000 fits in a uint, and the cast to int keeps the same bits.
                s1 = (s1 + b) % 65521;
                s2 = (s2 + s1) % 65521;
            }
            int checksum = (int)(s2 * 0x10000 + s1);
            
            // HostToNetworkOrder puts the checksum in big-endian order, as the zlib trailer
            // requires.
            compressedStream.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(checksum)), 0, 4);

            var result = compressedStream.ToArray();
            compressedStream.Close();
            return result;
        }
    }

    /// <summary>
    /// The two header bytes are read only to skip them. The trailing checksum is never read or
    /// compared. Input that is not a deflate stream throws, and every caller catches the exception
    /// and falls back to the raw text.
    /// </summary>
    public static byte[] GZipDeflateUnZip(byte[] byteArray) {
        MemoryStream ms = new MemoryStream(byteArray);
        byte cmf = (byte)ms.ReadByte();
        byte flg = (byte)ms.ReadByte();
        
        DeflateStream stream = new DeflateStream(ms, CompressionMode.Decompress);

        byte[] buffer = new byte[1024];
        MemoryStream memory = new MemoryStream();
        int read = 0;
        // Reads in 1024-byte chunks until Read returns 0. The last pass writes zero bytes, which
        // changes nothing.
        do {
            read = stream.Read(buffer, 0, buffer.Length);
            memory.Write(buffer, 0, read);
        } while (read != 0);

        var result = memory.ToArray();
        memory.Close();
        memory.Dispose();
        ms.Close();
        stream.Dispose();
        ms.Dispose();

        return result;
    }

    /// <summary>
    /// The target is the last path segment plus any query. For example, "/api/user/login?x=1" gives
    /// "login?x=1", which is used only in log text.
    /// </summary>
    private void OnError(HTTPRequest httpRequest, HTTPResponse httpResponse, OnNetworkResponse errorCallback) {
        var targetString = httpRequest.Uri.PathAndQuery.Substring(httpRequest.Uri.PathAndQuery.LastIndexOf('/') + 1);
        if (httpRequest.State == HTTPRequestStates.Finished && httpResponse != null) {
            // For a 500 reply, the body is an exception report, and its code and message go to the
            // caller in place of the HTTP status. Unlike OnResponse, this step inflates the body
            // whenever zipPacket is set, with no host check.
            if (httpResponse.StatusCode == 500) {
                string responseText = httpResponse.DataAsText;
                if (zipPacket == true) {
                    try { // unzip packet
                        responseText = System.Text.Encoding.UTF8.GetString(GZipDeflateUnZip(httpResponse.Data));
                    } catch (Exception e) {
                        SlotUtil.Log.Error("Unzip error. req:" + targetString + ", message:" + e.Message);
                    }
                }

                NET_ExceptionReport_S2C exceptionReport = JsonUtility.FromJson<NET_ExceptionReport_S2C>(responseText);

                OnNetworkError(exceptionReport.code, exceptionReport.message, errorCallback);
            } else if (httpResponse.StatusCode > 500) {
                PopupManager.Instance.OpenSystemPopup(
                    SystemPopupTypes.ServerError,
                    (btnIndex) => {
                        SlotSceneManager.Instance.LoadScene(PELDERIXSceneType.Intro);
                    }
                );
            } else if (httpResponse.StatusCode == 403) {
                // NOTHING

            } else {
                SlotUtil.Log.Error("Invalid response data req:" + targetString + " status code:" + httpResponse.StatusCode);

                OnNetworkError(httpResponse.StatusCode, string.Empty, errorCallback);
            }
        } else if (httpRequest.State == HTTPRequestStates.TimedOut) {
            OnNetworkError(ErrorCode.TIMEOUT, string.Empty, errorCallback);
        } else {
            SlotUtil.Log.Error("Invalid response data req:" + targetString + " state:" + httpRequest.State);

            OnNetworkError(ErrorCode.CONNECTION_FAIL, string.Empty, errorCallback);
        }
    }

    /// <summary>
    /// A caller that supplies an error callback takes over all error handling, and no popup opens.
    /// Without one, the code and message go to OpenSystemErrorPopup.
    /// </summary>
    private void OnNetworkError(int code, string message, OnNetworkResponse callback) {
        if (callback != null) {
            NetworkResponse response = new NetworkResponse();
            response.code = code;
            response.message = message;
            callback(response);
        } else {
            // common net error launch (제보 등 지정하지 않은 에러를 뿌림 .)
            OpenSystemErrorPopup(code, message);
        }
    }

    /// <summary>
    /// Pairs the success and error handlers stored for one request in _requests. Either may be
    /// null.
    /// </summary>
    public class ResponseCallback {
        public OnNetworkResponse normal;
        public OnNetworkResponse error;

        public ResponseCallback(OnNetworkResponse normal, OnNetworkResponse error) {
            this.normal = normal;
            this.error = error;
        }
    }

    public delegate void OnNetworkResponse(NetworkResponse response);

    /// <summary>
    /// System checkup, app version mismatch and duplicate login end in quitting the app or opening
    /// the store link; connection errors return to the intro scene.
    /// </summary>
    public void OpenSystemErrorPopup(int code, string message = null, Action<int> onClickButton = null)
    {
        switch(code) {
        case ErrorCode.CONNECTION_FAIL:
            // A connection error always returns to the intro scene, whatever onClickButton holds.
            PopupManager.Instance.OpenSystemPopup(
                SystemPopupTypes.ConnectionError,
                (btnIndex) => {
                    SlotSceneManager.Instance.LoadScene(PELDERIXSceneType.Intro);
                }
            );
            break;

        case ErrorCode.TIMEOUT:
            // onClickButton is passed through unchanged. OnNetworkError does not supply one, so on
            // that path it is null.
            PopupManager.Instance.OpenSystemPopup(
                SystemPopupTypes.TimeoutError,
                onClickButton
            );
            break;

        case ErrorCode.COMMON_SYSTEM_CHECKUP:
            PopupManager.Instance.OpenSystemPopup(
                SystemPopupTypes.Maintenance, 
                message,
                null, // link
                (t) => {
                    Application.Quit();
                }
            );
            break;

        case ErrorCode.COMMON_APP_VER_NOTMATCH:
            PopupManager.Instance.OpenSystemPopup(
                SystemPopupTypes.UpdateRequired,
                (t) => {
                    Application.OpenURL(HSPUtilWrapper.InstallUrl);
                }
            );
            break;

        case ErrorCode.COMMON_DUP_AUTH_CHECK:
            PopupManager.Instance.OpenSystemPopup(
                SystemPopupTypes.MultiDevice,
                (t) => {
                    Application.Quit();
                }
            );
            break;
        default:
            // Any code not handled above goes to PopupManager's generic error popup, together with
            // the caller's button handler.
            PopupManager.Instance.OpenSystemErrorPopup(code, onClickButton);
            break;
        }
    }
}
