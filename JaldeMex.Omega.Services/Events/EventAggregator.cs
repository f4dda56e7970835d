/*
 * Publish/subscribe hub shared through the single Instance. Subscribe files a Subscription under
 * the message's generic type argument. Publish hands a message to every subscription filed under
 * that same type, and UnSubscribe removes one. All per-type lists live in one dictionary guarded
 * by lockObj.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.Omega.Services.Events
{
    /// <summary>
    /// 表示事件聚合器类
    /// </summary>
    public sealed class EventAggregator
    {
        public static EventAggregator Instance { get; } = new EventAggregator();
        /// <summary>
        /// <see cref="Type"/> 线程锁
        /// </summary>
        private readonly object lockObj = new object();
        /// <summary>
        /// Each value list holds only Subscription&lt;T&gt; for its key type T, which is what lets
        /// Publish cast every entry back.
        /// </summary>
        private readonly Dictionary<Type, IList> subscriber;
        private EventAggregator()
        {
            subscriber = new Dictionary<Type, IList>();
        }

        public void Publish<TMessageType>(TMessageType message)
        {
            // Subscriptions are keyed by the compile-time type argument, so a derived message
            // published through a base-typed variable reaches base-type subscribers only.
            var messageType = typeof(TMessageType);
            if (subscriber.ContainsKey(messageType))
            {
                IList actionList;

                lock (lockObj)
                {
                    // Copying under the lock lets handlers subscribe or unsubscribe during
                    // dispatch without changing the list being iterated.
                    actionList = new List<Subscription<TMessageType>>(subscriber[messageType].Cast<Subscription<TMessageType>>());
                }

                foreach (Subscription<TMessageType> item in actionList)
                {
                    item.CreatAction()?.Invoke(message);
                }
            }
        }

        public Subscription<TMessageType> Subscribe<TMessageType>(Action<TMessageType> action)
        {
            var messageType = typeof(TMessageType);
            var subscription = new Subscription<TMessageType>(action, this);

            lock (lockObj)
            {
                if (!subscriber.TryGetValue(messageType, out var actionList))
                {
                    subscriber.Add(messageType, new List<Subscription<TMessageType>> { subscription });
                }
                else
                {
                    actionList.Add(subscription);
                }
            }

            return subscription;
        }

        public void UnSubscribe<TMessageType>(Subscription<TMessageType> subscription)
        {
            var actionType = typeof(TMessageType);
            if (subscriber.ContainsKey(actionType))
            {
                lock (lockObj)
                {
                    subscriber[actionType].Remove(subscription);
                    subscription = null;
                }
            }
        }
    }
}
