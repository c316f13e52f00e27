/*
 * Runs delayed and repeated callbacks as coroutines on a single component that lives on
 * GameManager's object. A non-empty key records the coroutine in m_CoroutineDic, so Remove, or a
 * new call with the same key, stops the older one. Calls without a key cannot be cancelled. Each
 * coroutine drops its own key just before its last callback. DelayTime and Repeat wait in scaled
 * time and stall while Time.timeScale is 0; DelayRealTime does not.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager m_Instance;
    private Dictionary<string, Coroutine> m_CoroutineDic = new Dictionary<string, Coroutine>();

    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Stops and forgets the coroutine stored under key. An unknown key does nothing.
    /// </summary>
    public void Remove(string key)
    {
        Coroutine coroutine;
        if (m_CoroutineDic.TryGetValue(key, out coroutine))
        {
            StopCoroutine(coroutine);
            m_CoroutineDic.Remove(key);
        }
    }

    public void Repeat(float interval, int times, Action callBack, string key = null)
    {
        // StartCoroutine runs up to the first yield before returning, and every coroutine here
        // yields first, so the entry is added before the coroutine can remove it. Calling Remove
        // before Add replaces an older entry with the same key, which Dictionary.Add would reject
        // with an exception.
        Coroutine coroutine = StartCoroutine(RepeatCoroutine(interval, times, callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }

    public void DelayFrame(Action callBack, string key = null)
    {
        Coroutine coroutine = StartCoroutine(DelayFrameCoroutine(callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }

    public void DelayTime(float delayTime, Action callBack, string key = null)
    {
        // For example, two DelayTime calls keyed "DelayPause" leave only the second one pending.
        Coroutine coroutine = StartCoroutine(DelayTimeCoroutine(delayTime, callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }

    public void DelayRealTime(float delayRealTime, Action callBack, string key = null)
    {
        Coroutine coroutine = StartCoroutine(DelayRealTimeCoroutine(delayRealTime, callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }

    private IEnumerator DelayFrameCoroutine(Action callBack, string key)
    {
        yield return null;
        // The key is removed before the callback runs, so an entry that the callback registers
        // with the same key stays cancellable.
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
        callBack();
    }

    private IEnumerator DelayTimeCoroutine(float delayTime, Action callBack, string key)
    {
        yield return new WaitForSeconds(delayTime);
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
        callBack();
    }

    private IEnumerator DelayRealTimeCoroutine(float delayTime, Action callBack, string key)
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so this delay still runs while the game
        // is paused.
        yield return new WaitForSecondsRealtime(delayTime);
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
        callBack();
    }

    private IEnumerator RepeatCoroutine(float interval, int times, Action callBack, string key)
    {
        // The key is cleared before the last callback, as in the delays. With times of 0 or less
        // the callback never runs and the key stays with the finished coroutine.
        for (int i = 0; i < times; i++)
        {
            yield return new WaitForSeconds(interval);
            if (i == times - 1 && !string.IsNullOrEmpty(key))
            {
                m_CoroutineDic.Remove(key);
            }
            callBack();
        }
    }
}
