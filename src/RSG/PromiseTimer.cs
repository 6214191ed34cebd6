/*
 * Keeps a list of pending waits, each pairing a promise with a condition on the time since that
 * wait began. Update advances a shared clock and checks every wait, then resolves or rejects and
 * removes each one that finishes. Nothing settles until Update is called.
 */
namespace RSG {
	internal class PredicateWait
	{
		public System.Func<TimeData, bool> predicate;
		public float timeStarted;
		public IPendingPromise pendingPromise;
		public TimeData timeData;
	}

	public class PromiseTimer : IPromiseTimer
	{
		/// <summary>
		/// Returns a promise that will be resolved after X seconds have elapsed.
		/// </summary>
		public IPromise WaitFor(float seconds)
		{
			// Example: WaitFor(2) driven by Update(0.5) calls resolves on the fourth tick, when
			// elapsed time reaches 2.
			return WaitUntil(t => t.elapsedTime >= seconds);
		}

		/// <summary>
		/// Returns a promise that will be resolved as soon as the predicate function returns false
		/// </summary>
		public IPromise WaitWhile(System.Func<TimeData, bool> predicate)
		{
			return WaitUntil(t => !predicate(t));
		}

		/// <summary>
		/// Returns a promise that will be resolved as soon as the predicate function returns true
		/// </summary>
		public IPromise WaitUntil(System.Func<TimeData, bool> predicate)
		{
			var promise = new Promise();
			// timeStarted records the clock now, so elapsed time counts only the Updates after
			// this call.
			var wait =
				new PredicateWait()
				{
					timeStarted = curTime,
					pendingPromise = promise,
					timeData = new TimeData(),
					predicate = predicate,
				};

			waiting.Add(wait);
			return promise;
		}

		/// <summary>
		/// Advance the timer forward by the given amount and process any pending promises.
		/// </summary>
		public void Update(float deltaTime)
		{
			curTime += deltaTime;

			int i = 0;
			while (i < waiting.Count)
			{
				var wait = waiting[i];
				float timeElapsed = curTime - wait.timeStarted;
				// deltaTime is the time since this wait was last checked: a wait started at 2 and
				// checked at 2.5 and then 3 gets 0.5 each time.
				wait.timeData.deltaTime = timeElapsed - wait.timeData.elapsedTime;
				wait.timeData.elapsedTime = timeElapsed;
				bool result;
				try {
					result = wait.predicate(wait.timeData);
				} catch(System.Exception e) {
					wait.pendingPromise.Reject(e);
					// i is not advanced, because removing an entry shifts the next wait into slot
					// i.
					waiting.RemoveAt(i);
					continue;
				}

				if (result) {
					wait.pendingPromise.Resolve();
					waiting.RemoveAt(i);
				}
				else
					++i;
			}
		}

		private float curTime = 0f;
		private System.Collections.Generic.List<PredicateWait> waiting = new System.Collections.Generic.List<PredicateWait>();
	}
}
