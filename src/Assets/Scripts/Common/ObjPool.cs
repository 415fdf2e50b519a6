using UnityEngine;
using System.Text;
using System.Collections.Generic;

namespace NorvaDex.Utils
{
    //从对象池取出对象每次需要进行是否有效判断
    public sealed class SafeObjPool<T> where T : class
    {
        /// <summary>
        /// Private so the type is only used through its static members.
        /// </summary>
        SafeObjPool() { }

        /// <summary>
        /// 对象池集合
        /// </summary>
        static readonly Dictionary<int, List<T>> _POOL = new Dictionary<int, List<T>>();

        /// <summary>
        /// 对象池尺寸池
        /// </summary>
        static readonly Dictionary<int, int> _SIZE = new Dictionary<int, int>();

        /// <summary>
        /// 从对象池中获取对象
        /// </summary>
        /// <param name="key">类型标识</param>
        public static T Get(int key)
        {
            T nResult = null;

            if (_POOL.ContainsKey(key))
            {
                List<T> pool = _POOL[key];
                // Takes from the end so RemoveAt shifts nothing; an unknown key or empty pool
                // gives null.
                int index = pool.Count - 1;

                if(index >= 0)
                {
                    nResult = pool[index];
                    pool.RemoveAt(index);
                }
            }

            return nResult;
        }

        /// <summary>
        /// 获取对象池
        /// </summary>
        /// <param name="key">类型标识</param>
        /// <returns></returns>
        public static List<T> GetPool(int key)
        {
            if (_POOL.ContainsKey(key))
            {
                // Returns the live list, so changes to it change the pool.
                return _POOL[key];
            }

            return null;
        }

        /// <summary>
        /// 向对象池中添加对象
        /// </summary>
        /// <param name="key">类型标识</param>
        /// <param name="obj">对象</param>
        public static void Add(int key, T obj)
        {
            // Add sets no size limit; extra objects stay until GC(key) trims them.
            if (!_POOL.ContainsKey(key))
            {
                _POOL.Add(key, new List<T>());
            }

            var pool = _POOL[key];

            if (pool == null)
            {
                _POOL.Add(key, new List<T>());
            }

            // Linear scan that keeps the same object from being pooled twice.
            if (!pool.Contains(obj))
            {
                pool.Add(obj);
            }
        }

        /// <summary>
        /// 初始化对象池
        /// </summary>
        /// <param name="key">类型标识</param>
        /// <param name="size">最大缓存尺寸</param>
        /// <param name="clearFlag">如果为true，清空已有对象池</param>
        public static bool Init(int key, int size, bool clearFlag = true)
        {
            if (clearFlag)
            {
                Clear(key, clearFlag);
            }

            if (_SIZE.ContainsKey(key))
            {
                _SIZE[key] = size;
            }
            else
            {
                _SIZE.Add(key, size);
            }

            // With clearFlag false an existing list and its objects are kept.
            if (!_POOL.ContainsKey(key))
            {
                _POOL.Add(key, new List<T>());
            }

            return true;
        }

        /// <summary>
        /// 垃圾回收
        /// </summary>
        /// <param name="key"></param>
        public static void GC(int key)
        {
            if (_POOL.ContainsKey(key))
            {
                var pool = _POOL[key];

                if (pool != null)
                {
                    // With 12 pooled and size 10, the last 2 are disposed. With no size set,
                    // GetSize gives int.MaxValue, so over is negative and nothing is removed.
                    int over = pool.Count - GetSize(key);

                    int index = 0;
                    while (over-- > 0)
                    {
                        index = pool.Count - 1;
                        _dispose(pool[index]);
                        pool.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// 垃圾回收
        /// </summary>
        public static void GC()
        {
            // GC(key) only edits the lists, not the dictionary, so enumerating Keys stays valid.
            foreach (int key in _POOL.Keys)
            {
                GC(key);
            }
        }

        /// <summary>
        /// 清空对象池
        /// </summary>
        /// <param name="key">类型标识</param>
        /// <param name="disposeFlag">如果为true,清空前执行释放</param>
        public static void Clear(int key, bool disposeFlag = false)
        {
            if (_POOL.ContainsKey(key))
            {
                var pool = _POOL[key];

                if (disposeFlag)
                {
                    foreach (var obj in pool)
                    {
                        _dispose(obj);
                    }
                }

                // The key and its size stay; only the pooled objects go.
                pool.Clear();
            }
        }

        /// <summary>
        /// 清空对象池
        /// </summary>
        /// <param name="disposeFlag">如果为true,清空前执行释放</param>
        public static void Clear(bool disposeFlag = false)
        {
            if (disposeFlag)
            {
                foreach (var pool in _POOL.Values)
                {
                    foreach (var obj in pool)
                    {
                        _dispose(obj);
                    }

                    pool.Clear();
                }
            }

            // Removes every key but leaves _SIZE, so earlier sizes still apply.
            _POOL.Clear();
        }

        public static int GetSize(int key)
        {
            if (_SIZE.ContainsKey(key))
            {
                return _SIZE[key];
            }
            return int.MaxValue;
        }

        /// <summary>
        /// 回收
        /// </summary>
        private static void _dispose(object obj)
        {
            if (obj != null)
            {
                // IDisposable is checked first; other non-GameObject objects are only dropped.
                if (obj is System.IDisposable)
                {
                    (obj as System.IDisposable).Dispose();
                }
                else if (obj is GameObject)
                {
                    // Destroy is deferred to the end of the frame.
                    GameObject.Destroy(obj as GameObject);
                }
            }
        }

        /// <summary>
        /// Lists one line per key with its current pooled count.
        /// </summary>
        public static string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("=============================\nObjPool : {");

            foreach (int key in _POOL.Keys)
            {
                var pool = _POOL[key];

                sb.AppendLine(key + " : " + pool.Count);
            }

            sb.AppendLine("}");

            return sb.ToString();
        }
    }
}
