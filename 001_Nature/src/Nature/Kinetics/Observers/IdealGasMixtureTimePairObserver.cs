/*
 * Relays observer notifications to delegates, and fans them out through an aggregate that keeps a
 * list of distinct non-null observers and notifies them in insertion order. OnNextAsync chains
 * each value onto the previous task, so queued values are delivered one after another in call
 * order, and OnCompleted waits for that chain before completing the observers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Nature
{
    /// <summary>
    /// Represents an relay observer that makes a simple bind with delegates
    /// </summary>
    public class IdealGasMixtureTimePairRelayObserver : IObserver<IdealGasMixtureTimePair>
    {
        private readonly Action OnCompleted;

        private readonly Action<Exception> OnError;

        private readonly Action<IdealGasMixtureTimePair> OnNext;

        /// <summary>
        /// Constructs an object of type <see cref="IdealGasMixtureTimePairRelayObserver"/>
        /// </summary>
        /// <param name="onNext"></param>
        /// <param name="onCompleted"></param>
        /// <param name="onError"></param>
        public IdealGasMixtureTimePairRelayObserver(Action<IdealGasMixtureTimePair> onNext, Action onCompleted = null, Action<Exception> onError = null)
        {
            this.OnNext = onNext;
            this.OnCompleted = onCompleted;
            this.OnError = onError;
        }

        void IObserver<IdealGasMixtureTimePair>.OnCompleted()
        {
            // Completion and error delegates are optional; when null, the notification does
            // nothing.
            if (OnCompleted != null)
                OnCompleted();
        }

        void IObserver<IdealGasMixtureTimePair>.OnError(Exception error)
        {
            if (OnError != null)
                OnError(error);
        }

        void IObserver<IdealGasMixtureTimePair>.OnNext(IdealGasMixtureTimePair value)
        {
            OnNext(value);
        }
    }

    public class IdealGasMixtureTimePairAggregateObserver : IObserver<IdealGasMixtureTimePair>
    {
        private readonly List<IObserver<IdealGasMixtureTimePair>> Observers = new List<IObserver<IdealGasMixtureTimePair>>();

        public IdealGasMixtureTimePairAggregateObserver()
        {

        }

        public IdealGasMixtureTimePairAggregateObserver(params IObserver<IdealGasMixtureTimePair>[] observers)
        {
            // Nulls are dropped and Distinct uses default equality, so an observer instance passed
            // twice is notified once.
            Observers.AddRange(observers.Where(i => i != null).Distinct());
        }

        public IdealGasMixtureTimePairAggregateObserver(IEnumerable<IObserver<IdealGasMixtureTimePair>> observers)
        {
            Observers.AddRange(observers.Where(i => i != null).Distinct());
        }

        public void Add(Action<IdealGasMixtureTimePair> onNext, Action onCompleted = null, Action<Exception> onError = null)
        {
            // Each call wraps the delegates in a new relay instance, so adding the same delegates
            // twice notifies them twice.
            Add(new IdealGasMixtureTimePairRelayObserver(onNext, onCompleted, onError));
        }

        public void Add(IObserver<IdealGasMixtureTimePair> observer)
        {
            // Later additions keep the same rule: null or already listed observers are ignored.
            if (observer == null || Observers.Contains(observer))
                return;
            Observers.Add(observer);
        }

        public void AddRange(IEnumerable<IObserver<IdealGasMixtureTimePair>> observers)
        {
            foreach (var item in observers)
                Add(item);
        }

        public void OnCompleted()
        {
            if(m_task != null)
            {
                // Blocks until every queued OnNextAsync delivery has run, rethrowing a fault from
                // the chain before any observer is completed.
                m_task.GetAwaiter().GetResult();
            }
            // Observers are completed in list order; an exception from one stops the remaining
            // ones from being notified.
            Observers.ForEach(i => i.OnCompleted());
        }

        public void OnError(Exception error)
        {
            Observers.ForEach(i => i.OnError(error));
        }

        public void OnNext(IdealGasMixtureTimePair value)
        {
            Observers.ForEach(i => i.OnNext(value));
        }

        /// <summary>
        /// Tail of the delivery chain; null until the first OnNextAsync call.
        /// </summary>
        private Task m_task;

        public System.Threading.Tasks.Task OnNextAsync(IdealGasMixtureTimePair value)
        {
            if(m_task != null)
            {
                // The continuation first rethrows any failure of the previous link, so once one
                // delivery fails every later link fails too and skips its OnNext.
                return m_task = m_task.ContinueWith(t => { t.GetAwaiter().GetResult(); OnNext(value); });
            }
            else
            {
                // The first value is delivered on the thread pool.
                return m_task = Task.Run(() => OnNext(value));
            }
        }
    }
}
