using System.Collections;
using UnityEngine;

namespace Zalronex.Core
{
    // Timer functionality is essential for programming - and giving a possibility to get a clean way to communicate with timer
    // delegate is extremely important for computational quota - its better not to count this stuff on each update but order it once
    // So right here is singletone-based timer manager that counts your time in a coroutine
    public class TimerManager : Singleton<TimerManager>
    {
        // Sets timer for particular 'time'. Once time is over - 'callback' will be invoked
        // Timer precision defined by next moment when engine resumes the coroutine
        public void SetTimer(float time, System.Action callback)
        {
            // Timers run on this object, so destroying or disabling it drops all pending
            // callbacks.
            StartCoroutine(Co_Wait(time, callback));
        }

        // Coroutine-based time waiter
        private IEnumerator Co_Wait(float time, System.Action callback)
        {
            // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the callback is held
            // back.
            yield return new WaitForSeconds(time);
            callback();
        }
    }
}
