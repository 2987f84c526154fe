namespace StateMachineSystem {
	using System.Collections;
	using UnityEngine;

	/// <summary>
	/// Runs one state's behaviour at a time. Only once it has finished is the state's check asked,
	/// once a frame; override states are checked every frame and cut a running behaviour short.
	/// </summary>
	public class StateMachine : MonoBehaviour {
		private IState currentState;
		private bool running;
		private bool behaviorDone;
		// Counts the runs, so a behaviour that was stopped or replaced cannot mark the new one done.
		private int runCount;
		private BranchingState overrideStates = new BranchingState(null);

		/// <summary>
		/// A behaviour that ends at once.
		/// </summary>
		public static IEnumerator EMPTY_STATE() {
			yield break;
		}

		public void StartStateMachine(IState startState) {
			StopStateMachine();
			StartCoroutine(RunState(startState));
		}

		public void StopStateMachine() {
			running = false;
			runCount++;
			StopAllCoroutines();
		}

		public void AddOverrideState(State.behaviorCheck check, IState state, int priority = 0) {
			overrideStates.addBranch(check, state, priority, false);
		}

		/// <summary>
		/// Makes the state current and runs its behaviour; the machine's checks start from here.
		/// </summary>
		public IEnumerator RunState(IState state) {
			int run = ++runCount;
			currentState = state;
			running = true;
			behaviorDone = false;
			IEnumerator behavior = state.getCurrentBehavior();
			while (run == runCount && behavior.MoveNext()) {
				yield return behavior.Current;
			}
			if (run == runCount) {
				behaviorDone = true;
			}
		}

		private void Update() {
			if (!running) {
				return;
			}
			IState nextState = overrideStates.DoCheck();
			if (nextState == null && behaviorDone) {
				nextState = currentState.DoCheck();
			}
			if (nextState != null) {
				StopAllCoroutines();
				StartCoroutine(RunState(nextState));
			}
		}
	}
}
