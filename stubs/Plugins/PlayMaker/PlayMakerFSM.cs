// Stand-in for the PlayMaker plug-in (Hutong Games): PlayMakerFSM, the component that runs a state graph.
// In the game the graph was scene data made in PlayMaker's editor; here the host builds it in code with
// AddState / AddTransition / startState (host-facing: nothing in src/ calls them).
// It runs as PlayMaker does: entering a state calls each action's OnEnter, then OnUpdate every frame
// until the action finishes, OnExit on every action of the state when it is left; when all of a state's
// actions have finished the state gets the FINISHED event. SendEvent follows the active state's
// transition for the event. Disabling the component leaves the active state (OnExit)
// and enabling it again restarts at the start state (PlayMaker's "Reset On Disable").
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	const string FinishedEvent = "FINISHED";
	const int MaxLoops = 1000;

	class State
	{
		public string name;
		public FsmStateAction[] actions;
		public readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
		public bool finishedSent;
	}

	readonly Dictionary<string, State> states = new Dictionary<string, State>();
	State active;
	bool started;
	int loops;

	/// <summary>Host-facing: the state entered when the FSM starts (the first state added if not set).</summary>
	public string startState;

	/// <summary>Host-facing: the name of the active state, or null while the FSM is not running.</summary>
	public string ActiveStateName
	{
		get { return active != null ? active.name : null; }
	}

	/// <summary>Host-facing: adds a state with its actions, run in the order given.</summary>
	public void AddState(string name, params FsmStateAction[] actions)
	{
		states[name] = new State { name = name, actions = actions ?? new FsmStateAction[0] };
		if (string.IsNullOrEmpty(startState))
			startState = name;
	}

	/// <summary>Host-facing: in state <paramref name="fromState"/>, the event leads to <paramref name="toState"/>.</summary>
	public void AddTransition(string fromState, string eventName, string toState)
	{
		states[fromState].transitions[eventName] = toState;
	}

	public void SendEvent(string eventName)
	{
		// An event arriving before the first Start (same frame as enabling) starts the FSM first.
		if (!started && enabled && gameObject.activeInHierarchy)
			StartFsm();
		if (active == null)
			return;

		string target;
		if (!active.transitions.TryGetValue(eventName, out target))
			return;
		GoTo(target);
	}

	void Start()
	{
		if (!started)
			StartFsm();
	}

	void OnEnable()
	{
		if (started && active == null)
			EnterFirst();
	}

	void OnDisable()
	{
		if (active == null)
			return;
		var leaving = active;
		active = null;
		Exit(leaving);
	}

	void Update()
	{
		loops = 0;
		var state = active;
		if (state == null)
			return;
		foreach (var action in state.actions)
		{
			if (action.Finished)
				continue;
			action.OnUpdate();
			if (active != state)
				return;
		}
		CheckFinished(state);
	}

	void StartFsm()
	{
		started = true;
		EnterFirst();
	}

	void EnterFirst()
	{
		loops = 0;
		if (!string.IsNullOrEmpty(startState))
			GoTo(startState);
	}

	void GoTo(string name)
	{
		State next;
		if (!states.TryGetValue(name, out next))
		{
			Debug.LogError("PlayMakerFSM " + this.name + ": no state named " + name);
			return;
		}
		// PlayMaker stops a graph that keeps moving within one frame (a loop of instant states).
		if (++loops > MaxLoops)
		{
			Debug.LogError("PlayMakerFSM " + this.name + ": loop count exceeded " + MaxLoops + " at state " + name);
			return;
		}

		var leaving = active;
		active = null;
		if (leaving != null)
			Exit(leaving);

		active = next;
		next.finishedSent = false;
		foreach (var action in next.actions)
			action.Finished = false;
		foreach (var action in next.actions)
		{
			action.OnEnter();
			if (active != next)
				return;
		}
		CheckFinished(next);
	}

	void Exit(State state)
	{
		foreach (var action in state.actions)
			action.OnExit();
	}

	void CheckFinished(State state)
	{
		if (state.finishedSent || active != state)
			return;
		foreach (var action in state.actions)
		{
			if (!action.Finished)
				return;
		}
		state.finishedSent = true;
		SendEvent(FinishedEvent);
	}
}
