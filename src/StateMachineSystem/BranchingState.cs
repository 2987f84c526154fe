namespace StateMachineSystem {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using DataStructures.PriorityQueue;

	/// <summary>
	/// A state with several ways out: the first branch whose check passes, highest priority
	/// first, gives the next state.
	/// </summary>
	public class BranchingState : IState {
		private class Branch {
			public State.behaviorCheck check;
			public IState nextState;
			public bool inverseCheck;
			public (int, int) priority;
		}

		private Func<IEnumerator> currentBehavior;
		// Keyed by (priority, -order added), so equal priorities are asked in the order they were added.
		private PriorityQueue<Branch, (int, int)> branches = new PriorityQueue<Branch, (int, int)>((int.MaxValue, int.MaxValue));
		private int branchCount;

		public BranchingState(Func<IEnumerator> currentBehavior) {
			this.currentBehavior = currentBehavior;
		}

		public IEnumerator getCurrentBehavior() {
			return currentBehavior.Invoke();
		}

		/// <summary>
		/// Checks may read triggers, which consumes them, so no check is asked after the first
		/// that passes.
		/// </summary>
		public IState DoCheck() {
			List<Branch> ordered = takeBranches();
			foreach (Branch branch in ordered) {
				branches.Insert(branch, branch.priority);
			}
			foreach (Branch branch in ordered) {
				if (branch.check.Invoke() != branch.inverseCheck) {
					return branch.nextState;
				}
			}
			return null;
		}

		public void AddBranch(State.behaviorCheck check, IState nextState) {
			addBranch(check, nextState, 0, false);
		}

		public void addBranch(State.behaviorCheck check, IState nextState, int priority, bool inverseCheck) {
			Branch branch = new Branch { check = check, nextState = nextState, inverseCheck = inverseCheck, priority = (priority, -branchCount++) };
			branches.Insert(branch, branch.priority);
		}

		public void RemoveBranch(State.behaviorCheck check) {
			foreach (Branch branch in takeBranches()) {
				if (branch.check != check) {
					branches.Insert(branch, branch.priority);
				}
			}
		}

		/// <summary>
		/// Empties the queue into a list, highest priority first.
		/// </summary>
		private List<Branch> takeBranches() {
			List<Branch> ordered = new List<Branch>();
			while (!branches.IsEmpty()) {
				ordered.Add(branches.Pop());
			}
			return ordered;
		}
	}
}
