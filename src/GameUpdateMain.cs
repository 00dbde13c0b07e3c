/*
 * Keeps a single persistent object that polls the player state on timers: stamina every second,
 * and day rollover plus ticket refresh every five seconds. Each polling coroutine does its work,
 * waits, then starts a fresh copy of itself instead of looping. UploadDatasImmediately uploads at
 * once and restarts a two-minute cycle that requests more uploads while the stored update time is
 * recent; the stored coroutine handle keeps only one such cycle running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using PelviRio;

public class SetFriendInfoEvent : CitrusGameEvent
{

}

public class GameUpdateMain : MonoBehaviourEx
{
    static GameUpdateMain sSelf;
    private Coroutine m_UploadCoroutine;
    /// <summary>
    /// Bytes per megabyte; GetMemoryInfo divides the profiler byte counts by it to report MB.
    /// </summary>
    public const float m_KBSize = 1024f * 1024f;

    /// <summary>
    /// Creates an object carrying the component on first use, so the getter never returns null;
    /// Awake then registers it and keeps it across scene loads.
    /// </summary>
    public static GameUpdateMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                GameObject go = new GameObject("[GameUpdateMain]");
                sSelf = go.AddComponent<GameUpdateMain>();
            }

            return sSelf;
        }
    }

    /// <summary>
    /// A second copy, such as one placed in a later scene, destroys itself so the first instance
    /// keeps running its coroutines.
    /// </summary>
    void Awake()
    {
        if (sSelf && sSelf != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            sSelf = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start()
    {
        StartCoroutine(CheckUpdateStamina());
        StartCoroutine(CheckUpdateData());
    }

    private IEnumerator CheckUpdateData()
    {
        if (UserStatusManager.Instance.IsANewDay())
        {
            UserSocialManager.Instance.UpdatePerDay();
            UserStatusManager.Instance.UpdateCurrentDay();
            UserStatusManager.Instance.UpdateStatusHistory();
        }
        UserStatusManager.Instance.CheckChickTicketRefresh();

        yield return new WaitForSeconds(5f);
        StartCoroutine(CheckUpdateData());
    }

    private IEnumerator CheckUpdateStamina()
    {
        // Asks for a stamina update only while the count differs from the configured maximum.
        if (UserItemManager.Instance.GetCount(ITEM_TYPE.ITEM_STAMINA) != GameValueManager.Instance.GetValue(GameValueType.STAMINA_MAX).Value)
        {
            UserStatusManager.Instance.CheckUpdateStamina();
        }

        yield return new WaitForSeconds(1f);
        StartCoroutine(CheckUpdateStamina());
    }

    private IEnumerator CheckUpdateCmd()
    {
        UserSocialManager.Instance.FetchWaitingFriendInfos();
        CitrusEventManager.instance.Raise(new SetFriendInfoEvent());

        yield return new WaitForSeconds(10f);
        StartCoroutine(CheckUpdateCmd());
    }

    /// <summary>
    /// Any running upload cycle is stopped first so a restart does not leave two cycles; the upload
    /// itself is wrapped in the Start and End NeedCallCmd calls for UploadData.
    /// </summary>
    public void UploadDatasImmediately()
    {
        if (m_UploadCoroutine != null)
        {
            StopCoroutine(m_UploadCoroutine);
        }
        Singleton<NetworkHost>.Instance.StartNeedCallCmd(CmdType.UploadData);
        Singleton<NetworkHost>.Instance.UploadData();
        Singleton<NetworkHost>.Instance.EndNeedCallCmd(CmdType.UploadData);
        m_UploadCoroutine = StartCoroutine(UploadAllDatasCmd());
    }

    private IEnumerator UploadAllDatasCmd()
    {
        yield return new WaitForSeconds(120f);
        // Requests an upload only if the stored update ticks are at most 1,200,000,000 ticks (120
        // seconds, at 100 ns per tick) behind DateTime.Now; the new coroutine's handle then
        // replaces the old one so UploadDatasImmediately can stop it.
        if (DateTime.Now.Ticks - UserStatusManager.Instance.GetUpdateTicks() <= 1200000000L)
        {
            Singleton<NetworkHost>.Instance.StartNeedCallCmd(CmdType.UploadData);
        }
        m_UploadCoroutine = StartCoroutine(UploadAllDatasCmd());
    }

    private IEnumerator UpdateDataCmd()
    {
        yield return new WaitForSeconds(120f);
        StartCoroutine(UpdateDataCmd());
    }

    public string GetMemoryInfo()
    {
        float UsedMem = (float)UnityEngine.Profiling.Profiler.GetTotalAllocatedMemory() / m_KBSize;
        float ReservedMem = (float)UnityEngine.Profiling.Profiler.GetTotalReservedMemory() / m_KBSize;
        float MonoUsedSize = (float)UnityEngine.Profiling.Profiler.GetMonoHeapSize() / m_KBSize;
        float MonoHeapSize = (float)UnityEngine.Profiling.Profiler.GetMonoUsedSize() / m_KBSize;

        return string.Format("chhh:TotalAllocatedMemory：{0}MB， TotalReservedMemory：{1}MB, MonoHeapSize:{2}MB, MonoUsedSize:{3}MB",UsedMem, ReservedMem, MonoUsedSize, MonoHeapSize);
    }

}
