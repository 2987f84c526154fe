/*
 * Runs its behavior coroutine, then always hands over to the state given to SetNextState, with no
 * condition to check.
 */
namespace StateMachineSystem {
	using System;
	using System.Collections;
	using UnityEngine;

	public class PassthroughState : IState {
		public delegate bool behaviorCheck();

		private Func<IEnumerator> currentBehavior;
		private IState nextState;

		public PassthroughState(Func<IEnumerator> currentBehavior) {
			this.currentBehavior = currentBehavior;
		}

		public void SetNextState(IState state) {
			nextState = state;
		}

		public IEnumerator getCurrentBehavior() {
			return currentBehavior.Invoke();
		}

		/// <summary>
		/// Null is also how State.DoCheck signals staying put, so an unset successor is reported
		/// only in the log.
		/// </summary>
		public IState DoCheck() {
			if (nextState == null) {
				Debug.LogError("missing next state");
				return null;
			}
			return nextState;
		}

	}
}
