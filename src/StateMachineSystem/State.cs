/*
 * Runs a behavior coroutine and moves to one next state when a check delegate, optionally
 * inverted, allows it; null from DoCheck means stay in this state.
 */
namespace StateMachineSystem {
	using System;
	using System.Collections;

	public class State : IState {
		public delegate bool behaviorCheck();

		private Func<IEnumerator> currentBehavior;
		private behaviorCheck check;

		private IState nextState;
		private bool inverseCheck;

		public State(Func<IEnumerator> currentBehavior, bool inverseCheck = false) {
			this.currentBehavior = currentBehavior;
			this.inverseCheck = inverseCheck;
		}

		public IState DoCheck() {
            if (check == null) {
				return null;
            }
			// With inverseCheck false the move needs the check to return true; with it true,
			// false.
			if (check.Invoke() == inverseCheck) {
				return null;
			}
			return nextState;
		}

		public IEnumerator getCurrentBehavior() {
			return currentBehavior.Invoke();
		}

		public void SetNextState(behaviorCheck check, IState state) {
			this.check = check;
			nextState = state;
		}

	}
}
