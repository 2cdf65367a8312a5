// Stand-in for the EZ GUI kit's panels (not the real library): a small working replacement written from this project's callers.
using UnityEngine;

public class AnimParams
{
	public float delay;
	public float duration = 0.3f;
}

public class EZTransition
{
	public string name;
	public AnimParams[] animParams = { new AnimParams() };

	public EZTransition(string name)
	{
		this.name = name;
	}

	// The longest delay + duration of its animations.
	public float TotalTime
	{
		get
		{
			float total = 0f;
			foreach (AnimParams p in animParams)
			{
				if (p != null && p.delay + p.duration > total)
					total = p.delay + p.duration;
			}
			return total;
		}
	}

	internal EZTransition Copy()
	{
		EZTransition t = new EZTransition(name);
		t.animParams = new AnimParams[animParams.Length];
		for (int i = 0; i < animParams.Length; i++)
			t.animParams[i] = new AnimParams { delay = animParams[i].delay, duration = animParams[i].duration };
		return t;
	}
}

// A panel is in or out. BringIn / Dismiss / StartTransition(name) run the named transition on the EZAnimator clock
// (unscaled time, paused by PauseAll like any animation); when it ends the panel is in (IsShowing true) or out (false,
// the object stays active) and the delegates added with AddTempTransitionDelegate are called once and dropped.
// A transition started while another runs replaces it; the waiting delegates then wait for the new one.
public abstract class UIPanelBase : MonoBehaviour, IUIContainer
{
	public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

	public const string BringInForward = "Bring In Forward";
	public const string BringInBack = "Bring In Back";
	public const string DismissForward = "Dismiss Forward";
	public const string DismissBack = "Dismiss Back";

	// As placed in the scene the panel is in; a scene that keeps a panel out at start sets this false.
	public bool showing = true;
	public EZTransition[] transitions = { new EZTransition(BringInForward), new EZTransition(BringInBack), new EZTransition(DismissForward), new EZTransition(DismissBack) };
	TransitionCompleteDelegate tempDelegates;
	EZInputDelegate inputDelegate;
	PanelTransition running;
	bool goingIn;
	bool enabledControl = true;
	bool draggable;
	bool dropHandled;
	object data;

	public bool IsShowing
	{
		get { return showing; }
	}

	public bool IsTransitioning
	{
		get { return running != null && running.running; }
	}

	// Where the panel is heading: in or out (IsShowing until a transition starts).
	public bool IsGoingIn
	{
		get { return IsTransitioning ? goingIn : showing; }
	}

	public EZTransition[] Transitions
	{
		get { return transitions; }
	}

	public object Data
	{
		get { return data; }
		set { data = value; }
	}

	public bool controlIsEnabled
	{
		get { return enabledControl; }
		set { enabledControl = value; }
	}

	public bool IsDraggable
	{
		get { return draggable; }
		set { draggable = value; }
	}

	public bool DropHandled
	{
		get { return dropHandled; }
		set { dropHandled = value; }
	}

	public IUIContainer Container
	{
		get { return EZGUIUtil.FindContainer(transform); }
	}

	internal bool HasInputDelegate
	{
		get { return inputDelegate != null; }
	}

	// A copied panel gets its own transitions and no running one.
	protected virtual void Awake()
	{
		EZTransition[] own = new EZTransition[transitions.Length];
		for (int i = 0; i < own.Length; i++)
			own[i] = transitions[i].Copy();
		transitions = own;
		running = null;
	}

	public EZTransition GetTransition(int index)
	{
		return transitions[index];
	}

	public EZTransition GetTransition(string transName)
	{
		foreach (EZTransition t in transitions)
		{
			if (t.name == transName)
				return t;
		}
		return null;
	}

	public void BringIn()
	{
		StartTransition(BringInForward);
	}

	public void Dismiss()
	{
		StartTransition(DismissForward);
	}

	public void StartTransition(string transName)
	{
		EZTransition t = GetTransition(transName);
		if (t == null)
		{
			Debug.LogWarning("EZ GUI: panel " + name + " has no transition \"" + transName + "\"");
			return;
		}
		if (running != null)
			running.Stop();
		goingIn = transName.StartsWith("Bring In");
		if (goingIn && !gameObject.activeSelf)
			gameObject.SetActive(true);
		running = new PanelTransition(this, t);
	}

	internal void TransitionEnded(PanelTransition tr)
	{
		if (tr != running)
			return;
		running = null;
		showing = goingIn;
		TransitionCompleteDelegate dels = tempDelegates;
		tempDelegates = null;
		if (dels == null)
			return;
		try { dels(this, tr.transition); }
		catch (System.Exception e) { EZGUIUtil.Report(name + " transition delegate", e); }
	}

	public void AddTempTransitionDelegate(TransitionCompleteDelegate del)
	{
		tempDelegates += del;
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate -= del;
	}

	internal void HandleInput(ref POINTER_INFO ptr)
	{
		ptr.targetObj = this;
		if (inputDelegate == null)
			return;
		try { inputDelegate(ref ptr); }
		catch (System.Exception e) { EZGUIUtil.Report(name + " input delegate", e); }
	}
}

public class UIPanel : UIPanelBase
{
}

// A panel that takes taps itself (through its input delegate).
public class UIBistateInteractivePanel : UIPanelBase
{
}

// A panel's transition as an animation of the shared clock.
class PanelTransition : EZAnimation
{
	readonly UIPanelBase panel;
	internal readonly EZTransition transition;

	internal PanelTransition(UIPanelBase p, EZTransition t)
	{
		panel = p;
		transition = t;
		Run(ANIM_MODE.To, linear, t.TotalTime, 0f, null, Ended);
	}

	void Ended(EZAnimation anim)
	{
		panel.TransitionEnded(this);
	}

	public override object GetSubject()
	{
		return panel;
	}

	protected override bool SubjectGone
	{
		get { return panel == null; }
	}

	protected override void Begin()
	{
	}

	protected override void Apply(float time)
	{
	}

	protected override void ApplyEnd()
	{
	}
}
