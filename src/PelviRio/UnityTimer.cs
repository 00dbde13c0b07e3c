/*
 * Runs delayed callbacks as Unity coroutines, either after a number of seconds or after a number
 * of frames. The PID variants take a UnityTimerBase component from a pool of child GameObjects,
 * mark it in use, run the coroutine on it and return its PID. That coroutine calls the action and
 * then releases the timer by PID so it can be reused. The other variants run the coroutine on this
 * object or on a caller's MonoBehaviour and return no handle. Stop, StopALL, Clear and ClearALL
 * cancel or discard pooled timers.
 */
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using UnityEngine;

namespace PelviRio
{
    /// <summary>
    /// 计时器工具，内部使用Unity的StartCoroutine，
    /// 因此它仍然受GameObj的性质影响。
    /// </summary>
    public class UnityTimer : Singleton<UnityTimer>
    {

        /// <summary>
        /// Pool of timer components, one per child GameObject; entries are added by CreatNewTimer
        /// and removed by Clear and ClearALL.
        /// </summary>
        List<UnityTimerBase> m_CoroutineList = new List<UnityTimerBase>();
        /// <summary>
        /// Every PID assignment, for a new or a reused timer, takes the next value, so PIDs count
        /// up from 0.
        /// </summary>
        int m_NextPID;

        /// <summary>
        /// 计时器携程，可以执行一个携程，并返回该携程的PID(Process Identifier)。
        /// </summary>
        public int StartTimerInPID(float seconds, Callback action)
        {
            int PID = 0;
            var timea = FindUnUseTimer();
            if (timea != null)
            {
                PID = timea.PID;
                timea.IsUse = true;
                // The coroutine runs on the pooled component, so Stop(PID) can end it by stopping
                // all coroutines on that component.
                timea.StartCoroutine(Delay(seconds, action, PID));
            }
           
            return PID;
        }

        /// <summary>
        /// Frame-count counterpart of StartTimerInPID, with the same pooling and PID handling.
        /// </summary>
        public int WaitForFrameInPID(int n, Callback action)
        {
            int PID = 0;
            var time = FindUnUseTimer();
            if (time != null)
            {
                PID = time.PID;
                time.IsUse = true;
                time.StartCoroutine(FrameDelay(n, action, PID));
            }

            return PID;
        }

        /// <summary>
        /// Runs the wait on the given object, so it stops if that object's GameObject is
        /// deactivated or destroyed; the returned Coroutine can be passed to obj.StopCoroutine.
        /// </summary>
        public static Coroutine Start(MonoBehaviour obj, float seconds, Callback action)
        {
            return obj.StartCoroutine(Instance.Delay(seconds, action));
        }

        public void StartTimer(float seconds, Callback action)
        {

            // Runs on this UnityTimer, so StopALL cancels it, but without a PID it can't be
            // stopped on its own.
            StartCoroutine(Delay(seconds, action));
        }

        public void WaitForFrame(int n, Callback action)
        {

            StartCoroutine(FrameDelay(n, action));
        }

        public void StartTimer(MonoBehaviour obj, float seconds, Callback action)
        {
            obj.StartCoroutine(Delay(seconds, action));
        }

        public void WaitForFrame(MonoBehaviour obj, int n, Callback action)
        {
            obj.StartCoroutine(FrameDelay(n, action));
        }

        IEnumerator Delay(float seconds, Callback action, int PID)
        {
            // WaitForSeconds uses scaled time, so a time scale of 0 holds the action back.
            yield return new WaitForSeconds(seconds);
            action();
            // Release comes after the action, so the timer counts as in use while the action runs.
            UnUse(PID);
        }

        IEnumerator FrameDelay(int n, Callback action, int PID)
        {
            // Each null yield waits one frame; with n of 0 or less the action runs before
            // StartCoroutine returns.
            for (int i = 0; i < n; i++)
                yield return null;
            action();
            UnUse(PID);
        }

        IEnumerator Delay(float seconds, Callback action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        IEnumerator FrameDelay(int n, Callback action)
        {
            for (int i = 0; i < n; i++)
                yield return null;
            action();
        }

        public void StopALL()
        {
            // Covers only coroutines on this object and on pooled timers; those started through
            // the MonoBehaviour overloads keep running.
            StopAllCoroutines();
            for (int i = 0; i < m_CoroutineList.Count; i++)
            {
                m_CoroutineList[i].StopAllCoroutines();
                m_CoroutineList[i].IsUse = false;
            }
                
        }

        public void Stop(int PID)
        {
            // A reused timer gets a new PID, so an old PID whose timer has since been reused
            // matches nothing and the call does nothing.
            var time = m_CoroutineList.Find(s => s.PID == PID);
            if (time != null)
            {
                time.StopAllCoroutines();
                time.IsUse = false;
            }
            
        }

        public void ClearALL()
        {
            for (var i = 0; i < m_CoroutineList.Count; i++)
            {
                // Destroys every pooled object, including timers still in use, whose coroutines
                // then stop without calling their action.
                Destroy(m_CoroutineList[i].gameObject);
            }
            m_CoroutineList.Clear();
        }

        public void Clear()
        {
            // Idle timers are collected first and removed afterwards so the list isn't changed
            // while it is being indexed.
            List<UnityTimerBase> remove = new List<UnityTimerBase>();
            for (int i = 0; i < m_CoroutineList.Count; i++)
            {
                if (!m_CoroutineList[i].IsUse)
                {
                    Destroy(m_CoroutineList[i].gameObject);
                    remove.Add(m_CoroutineList[i]);
                }
            }

            for (int i = 0; i < remove.Count; i++)
            {
                m_CoroutineList.Remove(remove[i]);
            }
        }

        void UnUse(int PID)
        {
            var time = m_CoroutineList.Find(s => s.PID == PID);
            if (time != null)
            {
                time.IsUse = false;
            }
        }


        UnityTimerBase FindUnUseTimer()
        {
            UnityTimerBase firstUnUseTimer = null;
            for (int i = 0; i < m_CoroutineList.Count; i++)
            {
                // Takes the first idle timer in list order and gives it a fresh PID; only when
                // every timer is busy does it create a new one.
                if (!m_CoroutineList[i].IsUse)
                {
                    firstUnUseTimer = m_CoroutineList[i];
                    firstUnUseTimer.PID = m_NextPID++;
                    break;
                }
            }
            if (firstUnUseTimer == null)
            {
                firstUnUseTimer = CreatNewTimer();
            }
            return firstUnUseTimer;
        }

        UnityTimerBase CreatNewTimer()
        {
            var script = new GameObject();
            script.transform.SetParent(transform);
            // Named after the pool size at creation, e.g. the third timer is named "2"; names can
            // repeat after Clear shrinks the list.
            script.name = m_CoroutineList.Count.ToString();
            UnityTimerBase timers = script.AddComponent<UnityTimerBase>();
            timers.PID = m_NextPID++;
            timers.IsUse = false;
            m_CoroutineList.Add(timers);
            return timers;
        }

    }

    /// <summary>
    /// Pooled coroutine host: PID identifies the current use, and IsUse is set while a PID timer
    /// run is pending.
    /// </summary>
    public class UnityTimerBase : MonoBehaviour
    {
        public int PID;
        public bool IsUse;
    }

}
