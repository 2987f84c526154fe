/*
 * Wraps a nested StateMachine as one state: its behavior runs the nested machine from a fixed
 * start state, and its exits are prioritized branches held in a BranchingState.
 */
namespace StateMachineSystem {
	using System.Collections;
	using UnityEngine;

	public class SubStateMachine : IState {
		public delegate bool behaviorCheck();

		private StateMachine sm;
		private IState startState;
		private behaviorCheck check;

		private BranchingState branches;

		public SubStateMachine(IState startState, StateMachine sm) {
			this.startState = startState;
			this.sm = sm;
			branches = new BranchingState(null);
		}

		public IState DoCheck() {
			IState state = branches.DoCheck();
			if (state != null) {
				// Taking an exit stops the nested machine so it does not keep running after the
				// outer machine moves on.
				StopStateMachine();
			}
			return state;
		}

		public IEnumerator getCurrentBehavior() {
			return sm.RunState(startState);
		}

		public void addBranch(State.behaviorCheck check, IState nextState) {
			addBranch(check, nextState, 0);
		}

		public void addBranch(State.behaviorCheck check, IState nextState, int priority) {
			branches.addBranch(check, nextState, priority, false);
		}

		public void RemoveBranch(State.behaviorCheck check) {
			branches.RemoveBranch(check);
		}

		/// <summary>
		/// Override states go to the nested machine itself, not to this wrapper's exit branches.
		/// </summary>
		public void AddOverrideState(State.behaviorCheck check, IState state, int priority = 0) {
			sm.AddOverrideState(check, state, priority);
		}

		public void StartStateMachine(IState startState) {
			sm.StartStateMachine(startState);
		}

		public void StopStateMachine() {
			sm.StopStateMachine();
		}
	}
}
