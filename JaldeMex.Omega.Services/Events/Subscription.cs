/*
 * Stores a message handler as its method plus a weak reference to its target, so subscribing does
 * not keep the subscriber alive, and rebuilds a callable delegate on demand. Disposing it,
 * directly or from the finalizer, unsubscribes it from the aggregator.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace JaldeMex.Omega.Services.Events
{
    public class Subscription<TMessage> : IDisposable
    {
        public readonly MethodInfo MethodInfo;
        private readonly EventAggregator eventAggregator;
        public readonly WeakReference TargetObjet;
        public readonly bool IsStatic;
        private readonly object closureTarget;

        public Subscription(Action<TMessage> action, EventAggregator eventAggregator)
        {
            MethodInfo = action.Method;
            if (action.Target == null)
            {
                IsStatic = true;
            }
            TargetObjet = new WeakReference(action.Target);
            // A compiler-generated closure object is often referenced only by the delegate, so a
            // strong reference keeps it from being collected at once.
            if (action.Target != null && action.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
            {
                closureTarget = action.Target;
            }
            this.eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Unsubscribes when the subscriber drops the subscription without disposing it.
        /// </summary>
        ~Subscription()
        {
            if (!isDisposed)
            {
                Dispose();
            }
        }

        private bool isDisposed;


        public void Dispose()
        {
            eventAggregator.UnSubscribe(this);
            isDisposed = true;

        }

        public Action<TMessage> CreatAction()
        {
            // Binds the method to the still-living target.
            if (TargetObjet.Target != null && TargetObjet.IsAlive)
            {
                return (Action<TMessage>)Delegate.CreateDelegate(typeof(Action<TMessage>), TargetObjet.Target, MethodInfo);
            }
            if (IsStatic)
            {
                return (Action<TMessage>)Delegate.CreateDelegate(typeof(Action<TMessage>), MethodInfo);
            }
            // Null means an instance target was already collected.
            return null;
        }


    }
}
