using System;
using System.Collections.Generic;

namespace RenveBex.Torque.Util
{
    /// <summary>
    /// Keeps recycled objects by type and hands them out again instead of new ones.
    /// </summary>
    public static class ObjectPooler
    {
        /// <summary>
        /// A pooled object that is reset each time it is handed out again.
        /// </summary>
        public interface IResetable
        {
            void Reset();
        }

        /// <summary>
        /// Puts obj in the pool of its type.
        /// </summary>
        public static void RecycleObject(object obj)
        {
            Stack<object> pool;
            if (!_pools.TryGetValue(obj.GetType(), out pool))
            {
                pool = new Stack<object>();
                _pools.Add(obj.GetType(), pool);
            }

            pool.Push(obj);
        }

        /// <summary>
        /// A recycled T, reset when it is an IResetable, or a new T when none is pooled.
        /// </summary>
        public static T CreateObject<T>() where T : new()
        {
            Stack<object> pool;
            if (!_pools.TryGetValue(typeof(T), out pool) || pool.Count == 0)
            {
                return new T();
            }

            object obj = pool.Pop();
            IResetable resetable = obj as IResetable;
            if (resetable != null)
            {
                resetable.Reset();
            }

            return (T)obj;
        }

        static Dictionary<Type, Stack<object>> _pools = new Dictionary<Type, Stack<object>>();
    }
}
