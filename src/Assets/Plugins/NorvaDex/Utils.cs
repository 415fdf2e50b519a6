/*
 * Stores the MonoBehaviour that NorvaDex runs coroutines on, turns milliseconds into a seconds
 * string, and loads scenes asynchronously through a coroutine started on that stored behaviour, so
 * InitBehaviour must run before AsyncLoadLevel.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using NorvaDex.Core;

namespace NorvaDex.Core
{
    // NorvaDex在这个MonoBehaviour上运行协程
    public static class NorvaDexCore
    {
        public static MonoBehaviour Behaviour { get; private set; }

        public static void InitBehaviour(MonoBehaviour behaviour)
        {
            Behaviour = behaviour;
        }
    }
}

namespace NorvaDex.Utils
{
    public static class TimeUtil
    {
        // 毫秒显示为秒, 保留decimals位小数: 15000, 2 -> "15.00"
        public static string FormatMilliSecondsToString(int milliSeconds, int decimals)
        {
            // The invariant culture keeps '.' as the separator on every locale, and the F format
            // rounds: 1234 with 1 decimal gives "1.2".
            return (milliSeconds / 1000.0).ToString("F" + decimals, CultureInfo.InvariantCulture);
        }
    }

    public static class AsyncUtil
    {
        // 正在加载的场景
        public static AsyncOperation async;

        public static void AsyncLoadLevel(string name)
        {
            NorvaDexCore.Behaviour.StartCoroutine(Load(name));
        }

        private static IEnumerator Load(string name)
        {
            // Each call overwrites async, so it refers only to the latest load.
            async = SceneManager.LoadSceneAsync(name);
            yield return async;
        }
    }
}
