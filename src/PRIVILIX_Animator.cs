/*
 * Keeps its own clock. Play stamps the time, each Update adds the time since the last stamp, and
 * once duration is reached it stops and tells listeners once. Stop pauses and keeps the elapsed
 * time; Reset clears it.
 */
using UnityEngine;

/// <summary>
/// Plays for duration seconds on the frame loop and then raises AnimationComplete; in TimerMode it
/// animates nothing and is only a timer.
/// </summary>
public class PRIVILIX_Animator : MonoBehaviour
{
    public delegate void AnimationCompleteHandler();

    public event AnimationCompleteHandler AnimationComplete;

    public float duration = 1f;
    public bool ignoreTimeScale;
    public bool destroyOnComplete;

    private bool _playing;
    private float _elapsed;
    private float _lastTime;

    public bool TimerMode { get; set; }

    public void Play()
    {
        _playing = true;
        _lastTime = Now();
    }

    public void Stop()
    {
        _playing = false;
    }

    public void Reset()
    {
        _playing = false;
        _elapsed = 0f;
    }

    private void Update()
    {
        if (!_playing)
        {
            return;
        }
        float now = Now();
        // Summing deltas lets Stop and then Play resume. For example, 0.4 s played, a pause, then
        // 0.6 s more reaches a duration of 1.
        _elapsed += now - _lastTime;
        _lastTime = now;
        if (_elapsed < duration)
        {
            return;
        }
        _playing = false;
        if (AnimationComplete != null)
        {
            AnimationComplete();
        }
        // Destroy removes only this component. Since _elapsed is not cleared, a later Play without
        // Reset fires again on the next frame.
        if (destroyOnComplete)
        {
            Destroy(this);
        }
    }

    private float Now()
    {
        // Unscaled time keeps counting while Time.timeScale is 0.
        return ignoreTimeScale ? Time.unscaledTime : Time.time;
    }
}
