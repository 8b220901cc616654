// Stand-in for the HSP platform SDK (plain, in memory): opens SDK screens; a launched web view is recorded and
// stays open until the host closes it, which raises the listeners' OnHide and OnClose.
using System.Collections.Generic;
using UnityEngine;

public class HSPUiLauncher
{
    public interface HSPUiEventListener
    {
        void OnShow();
        void OnHide();
        void OnClose();
    }

    private static HSPUiLauncher _instance;

    private readonly List<HSPUiEventListener> _listeners = new List<HSPUiEventListener>();

    public static HSPUiLauncher GetInstance()
    {
        if (_instance == null)
        {
            _instance = new HSPUiLauncher();
        }
        return _instance;
    }

    // Every screen launched since the last Reset, in order; the last one is on screen while IsOpen.
    public List<HSPUiUri> Launched { get; private set; } = new List<HSPUiUri>();
    public bool IsOpen { get; private set; }

    public void AddUiEventListener(HSPUiEventListener listener)
    {
        _listeners.Add(listener);
    }

    public void RemoveUiEventListener(HSPUiEventListener listener)
    {
        _listeners.Remove(listener);
    }

    public void Launch(HSPUiUri uri)
    {
        Launched.Add(uri);
        IsOpen = true;
        string url;
        uri.Parameters.TryGetValue("weburl", out url);
        Debug.Log(string.Format("[HSP] screen {0} opened {1}", uri.Action, url));
        foreach (HSPUiEventListener listener in _listeners.ToArray())
        {
            listener.OnShow();
        }
    }

    // Host: the player closes the screen on top.
    public void Close()
    {
        if (!IsOpen)
        {
            return;
        }
        IsOpen = false;
        Debug.Log("[HSP] screen closed");
        foreach (HSPUiEventListener listener in _listeners.ToArray())
        {
            listener.OnHide();
            listener.OnClose();
        }
    }

    public static void Reset()
    {
        _instance = null;
    }
}
