// Stand-in for the RSG promise library: promises that settle once (resolved with a value or
// rejected with an exception), chained with Then/Catch and ended with Done; a callback added after
// settling runs at once. Settling a promise twice throws.
using System;
using System.Collections.Generic;

namespace RSG
{
    public enum PromiseState { Pending, Rejected, Resolved }

    public struct TimeData
    {
        public float elapsedTime;
        public float deltaTime;
    }

    public interface IPromiseTimer
    {
    }

    public interface IPendingPromise
    {
        void Resolve();
        void Reject(Exception ex);
    }

    /// <summary>
    /// No members are declared here, while RSG's IPendingPromise&lt;PromisedT&gt; declares
    /// Resolve(PromisedT) and Reject, so code that holds only this interface cannot settle the
    /// promise.
    /// </summary>
    public interface IPendingPromise<PromisedT>
    {
    }

    public interface IPromise
    {
        IPromise Then(Action onResolved);
        IPromise Catch(Action<Exception> onRejected);
        void Done();
    }

    public interface IPromise<PromisedT>
    {
        IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> onResolved);
        void Done(Action<PromisedT> onResolved);
    }

    /// <summary>State and callbacks shared by Promise and Promise&lt;T&gt;.</summary>
    public abstract class PromiseBase
    {
        public PromiseState CurState { get; private set; }
        protected Exception error;
        private List<Action> waiting = new List<Action>();

        protected void Settle(PromiseState state, Exception ex)
        {
            // A second settle throws InvalidOperationException here, while RSG throws its own
            // PromiseStateException, so a catch written for that type does not catch this one.
            if (CurState != PromiseState.Pending)
                throw new InvalidOperationException($"Cannot settle a promise that is already {CurState}.");
            CurState = state;
            error = ex;
            var callbacks = waiting;
            waiting = null;
            foreach (var callback in callbacks) callback();
        }

        protected void OnSettled(Action callback)
        {
            if (CurState == PromiseState.Pending) waiting.Add(callback);
            else callback();
        }

        // A new promise settled by onResolved once this one resolves; a rejection, or an exception
        // thrown by onResolved, rejects it.
        protected Promise Next(Action<Promise> onResolved)
        {
            var next = new Promise();
            OnSettled(() => Run(next, () => onResolved(next)));
            return next;
        }

        protected Promise<ConvertedT> Next<ConvertedT>(Action<Promise<ConvertedT>> onResolved)
        {
            var next = new Promise<ConvertedT>();
            OnSettled(() => Run(next, () => onResolved(next)));
            return next;
        }

        private void Run(PromiseBase next, Action onResolved)
        {
            if (CurState == PromiseState.Rejected) { next.Reject(error); return; }
            try { onResolved(); }
            catch (Exception ex) { next.Reject(ex); }
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            var next = new Promise();
            OnSettled(() =>
            {
                if (CurState == PromiseState.Rejected)
                {
                    try { onRejected(error); }
                    catch (Exception ex) { next.Reject(ex); return; }
                }
                next.Resolve();
            });
            return next;
        }

        /// <summary>Ends a chain: a rejection that reaches here is logged as an error.</summary>
        public void Done()
        {
            // RSG's Done hands an unhandled rejection to its static Promise.UnhandledException
            // event, while this stub only writes the error line.
            OnSettled(() =>
            {
                if (CurState == PromiseState.Rejected)
                    UnityEngine.Debug.LogError("Unhandled promise rejection: " + error);
            });
        }

        public void Reject(Exception ex) { Settle(PromiseState.Rejected, ex); }
    }

    public class Promise : PromiseBase, IPromise, IPendingPromise
    {
        public void Resolve() { Settle(PromiseState.Resolved, null); }

        public IPromise Then(Action onResolved) { return Next(next => { onResolved(); next.Resolve(); }); }
    }

    public class Promise<PromisedT> : PromiseBase, IPromise<PromisedT>, IPendingPromise<PromisedT>
    {
        private PromisedT value;

        public void Resolve(PromisedT value)
        {
            if (CurState == PromiseState.Pending) this.value = value;
            Settle(PromiseState.Resolved, null);
        }

        public IPromise Then(Action<PromisedT> onResolved) { return Next(next => { onResolved(value); next.Resolve(); }); }
        public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> onResolved) { return Next<ConvertedT>(next => next.Resolve(onResolved(value))); }
        public void Done(Action<PromisedT> onResolved) { Then(onResolved).Done(); }
    }
}
