namespace StateMachineSystem {
	using System.Collections;

	/// <summary>
	/// A state of a StateMachine: the behaviour it runs and the check that gives its next state.
	/// </summary>
	public interface IState {
		/// <summary>
		/// A fresh run of the state's behaviour.
		/// </summary>
		IEnumerator getCurrentBehavior();

		/// <summary>
		/// The state to move on to, or null to stay.
		/// </summary>
		IState DoCheck();
	}
}
