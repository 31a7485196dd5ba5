using System.Collections.Generic;

/// <summary>
/// Callback type of the state machine and of MainCameraController's update functions.
/// </summary>
public delegate void MyDelegate();

/// <summary>
/// Named states, each with an update callback and lists of enter and exit listeners. setState runs
/// the exit listeners of the state left, then the enter listeners of the new one, in the order added.
/// </summary>
public class StateMachine
{
	private class State
	{
		public MyDelegate update;
		public List<MyDelegate> enterListeners = new List<MyDelegate>();
		public List<MyDelegate> exitListeners = new List<MyDelegate>();
	}

	private Dictionary<string, State> states = new Dictionary<string, State>();
	private State currentState;

	public void addState(string _name, MyDelegate _update)
	{
		if (states.ContainsKey(_name))
		{
			throw new StateMachineException("State '" + _name + "' is already added");
		}
		State state = new State();
		state.update = _update;
		states.Add(_name, state);
	}

	public void addEnterStateListener(string _name, MyDelegate _listener)
	{
		getState(_name).enterListeners.Add(_listener);
	}

	public void addExitStateListener(string _name, MyDelegate _listener)
	{
		getState(_name).exitListeners.Add(_listener);
	}

	public void setState(string _name)
	{
		State nextState = getState(_name);
		if (currentState != null)
		{
			foreach (MyDelegate listener in currentState.exitListeners)
			{
				listener();
			}
		}
		currentState = nextState;
		foreach (MyDelegate listener in currentState.enterListeners)
		{
			listener();
		}
	}

	public void updateForCurrentState()
	{
		if (currentState != null)
		{
			currentState.update();
		}
	}

	private State getState(string _name)
	{
		State state;
		if (!states.TryGetValue(_name, out state))
		{
			throw new StateMachineException("Unknown state '" + _name + "'");
		}
		return state;
	}
}
