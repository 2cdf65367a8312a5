// Stand-in for the EZ GUI kit's controls (not the real library): a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZDragDropDelegate(EZDragDropParams parms);

public enum EZDragDropEvent { Begin, Update, Dropped, Cancelled, CancelDone }

public struct EZDragDropParams
{
	public EZDragDropEvent evt;
	public IUIObject dragObj;
	public POINTER_INFO ptr;

	public EZDragDropParams(EZDragDropEvent e, IUIObject obj, POINTER_INFO p)
	{
		evt = e;
		dragObj = obj;
		ptr = p;
	}
}

public interface IEZDragDrop
{
	GameObject gameObject { get; }
	Transform transform { get; }
	string name { get; set; }
	object Data { get; set; }
	bool IsDraggable { get; set; }
	bool DropHandled { get; set; }
}

public interface IUIObject : IEZDragDrop
{
	IUIContainer Container { get; }
	bool controlIsEnabled { get; set; }
}

public interface IUIContainer : IUIObject
{
}

public interface IUIListObject : IUIObject
{
	int Index { get; set; }
	string Text { get; set; }
}

// Base of every touchable control. Input arrives from the host (EZInput): the input delegates see it first (by ref; one
// may change evt, e.g. to NO_CHANGE, which cancels the action), then the control acts on what is left.
public abstract class AutoSpriteControlBase : AutoSpriteBase, IUIListObject
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public string text = "";
	public SpriteText spriteText;
	bool enabledControl = true;
	bool draggable;
	bool dropHandled;
	object data;
	int index = -1;
	EZInputDelegate inputDelegate;
	EZDragDropDelegate dragDropDelegate;
	internal bool held;

	// The text of spriteText when one is set, else the control's own string.
	public virtual string Text
	{
		get { return spriteText != null ? spriteText.Text : (text ?? ""); }
		set
		{
			text = value ?? "";
			if (spriteText != null)
				spriteText.Text = text;
		}
	}

	public object Data
	{
		get { return data; }
		set { data = value; }
	}

	public int Index
	{
		get { return index; }
		set { index = value; }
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

	public virtual bool controlIsEnabled
	{
		get { return enabledControl; }
		set { enabledControl = value; }
	}

	public IUIContainer Container
	{
		get { return EZGUIUtil.FindContainer(transform); }
	}

	// Touchable: active, enabled, not in a panel that is out, and not in a disabled scroll list.
	public virtual bool AcceptsInput
	{
		get
		{
			if (!gameObject.activeInHierarchy || !controlIsEnabled || EZGUIUtil.InPanelOut(transform))
				return false;
			UIScrollList list = EZGUIUtil.FindList(transform);
			return list == null || list.controlIsEnabled;
		}
	}

	public bool IsHeld
	{
		get { return held; }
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

	public void AddDragDropDelegate(EZDragDropDelegate del)
	{
		dragDropDelegate += del;
	}

	public void SetDragDropDelegate(EZDragDropDelegate del)
	{
		dragDropDelegate = del;
	}

	public void RemoveDragDropDelegate(EZDragDropDelegate del)
	{
		dragDropDelegate -= del;
	}

	internal void HandleInput(ref POINTER_INFO ptr)
	{
		ptr.targetObj = this;
		if (inputDelegate != null)
		{
			try { inputDelegate(ref ptr); }
			catch (System.Exception e) { EZGUIUtil.Report(name + " input delegate", e); }
		}
		OnInput(ptr);
	}

	internal void DragDrop(EZDragDropEvent evt, POINTER_INFO ptr)
	{
		if (dragDropDelegate == null)
			return;
		try { dragDropDelegate(new EZDragDropParams(evt, this, ptr)); }
		catch (System.Exception e) { EZGUIUtil.Report(name + " drag-drop delegate", e); }
	}

	// A TAP first lets the control change (radio value, toggle state), then makes it the list's LastClickedControl when it
	// sits in a scroll list; then the control's method is sent (at whenToInvoke) and then the list's.
	protected virtual void OnInput(POINTER_INFO ptr)
	{
		bool tap = ptr.evt == POINTER_INFO.INPUT_EVENT.TAP;
		if (tap)
			Clicked();
		UIScrollList list = tap ? EZGUIUtil.FindList(transform) : null;
		if (list != null)
			list.LastClickedControl = this;
		if (ptr.evt == whenToInvoke)
			Invoke();
		if (list != null)
			list.InvokeMethod();
	}

	protected virtual void Clicked()
	{
	}

	protected void Invoke()
	{
		EZGUIUtil.Send(scriptWithMethodToInvoke, methodToInvoke);
	}

	// While held down, NO_CHANGE goes through the input delegates every frame.
	protected virtual void Update()
	{
		if (!held)
			return;
		if (!AcceptsInput)
		{
			held = false;
			return;
		}
		POINTER_INFO ptr = EZInput.Pointer(this, POINTER_INFO.INPUT_EVENT.NO_CHANGE);
		HandleInput(ref ptr);
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public bool repeat;
	CONTROL_STATE ctrlState = CONTROL_STATE.NORMAL;
	int pressFrame = -1;
	bool releasePending;

	public CONTROL_STATE controlState
	{
		get { return ctrlState; }
	}

	// Also shows the state's look (state index = the enum value).
	public void SetControlState(CONTROL_STATE s)
	{
		ctrlState = s;
		SetState((int)s);
	}

	public override bool controlIsEnabled
	{
		get { return base.controlIsEnabled; }
		set
		{
			base.controlIsEnabled = value;
			if (!value)
				SetControlState(CONTROL_STATE.DISABLED);
			else if (ctrlState == CONTROL_STATE.DISABLED)
				SetControlState(CONTROL_STATE.NORMAL);
		}
	}

	public override bool AcceptsInput
	{
		get { return ctrlState != CONTROL_STATE.DISABLED && base.AcceptsInput; }
	}

	// A touch lasts at least one frame: released in the frame it was pressed (a tap), the button is still ACTIVE
	// through the next frame's Update (scripts watching controlState see the press) and NORMAL from its LateUpdate on.
	protected override void OnInput(POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.PRESS:
				SetControlState(CONTROL_STATE.ACTIVE);
				pressFrame = Time.frameCount;
				releasePending = false;
				break;
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				if (ctrlState == CONTROL_STATE.ACTIVE && pressFrame == Time.frameCount)
					releasePending = true;
				else
					SetControlState(CONTROL_STATE.NORMAL);
				break;
		}
		base.OnInput(ptr);
	}

	// A repeat button sends its method every frame while held down.
	protected override void Update()
	{
		base.Update();
		if (held && repeat && ctrlState == CONTROL_STATE.ACTIVE)
			Invoke();
	}

	protected virtual void LateUpdate()
	{
		if (!releasePending || Time.frameCount == pressFrame)
			return;
		releasePending = false;
		if (ctrlState == CONTROL_STATE.ACTIVE && !held)
			SetControlState(CONTROL_STATE.NORMAL);
	}
}

public class UIActionBtn : UIButton
{
}

// Value true shows state 0, false state 1. A tap sets it true.
public class UIRadioBtn : AutoSpriteControlBase
{
	bool btnValue;

	// A new radio button is in its false state.
	public UIRadioBtn()
	{
		SetState(1);
	}

	public bool Value
	{
		get { return btnValue; }
		set
		{
			btnValue = value;
			SetState(value ? 0 : 1);
		}
	}

	protected override void Clicked()
	{
		Value = true;
	}
}

// A tap moves to the next of its stateCount states.
public class UIStateToggleBtn : AutoSpriteControlBase
{
	public int stateCount = 2;

	public void ToggleState()
	{
		SetState(stateCount > 0 ? (StateNum + 1) % stateCount : 0);
	}

	protected override void Clicked()
	{
		ToggleState();
	}
}

public class UIProgressBar : AutoSpriteControlBase
{
	float barValue;

	public float Value
	{
		get { return barValue; }
		set { barValue = Mathf.Clamp01(value); }
	}
}

static class EZGUIUtil
{
	static readonly Regex withArgument = new Regex(@"^\s*(\w+)\s*\((.*)\)\s*$");
	static readonly HashSet<string> printed = new HashSet<string>();

	// An exception in a script's delegate is logged and play goes on, as Unity does (kept in Engine.Errors too).
	internal static void Report(string where, Exception e)
	{
		string text = e.GetType().Name + ": " + e.Message + " (in " + where + ")";
		Engine.Errors.Add(text + "\n" + e.StackTrace);
		if (printed.Add(text))
			Console.Error.WriteLine(text + "\n" + e.StackTrace);
	}

	// SendMessage as EZ GUI does; "name(arg)" (Notifications builds such names) sends name with the string arg.
	internal static void Send(MonoBehaviour script, string method)
	{
		if (script == null || string.IsNullOrEmpty(method))
			return;
		Match m = withArgument.Match(method);
		if (m.Success)
			script.SendMessage(m.Groups[1].Value, m.Groups[2].Value, SendMessageOptions.DontRequireReceiver);
		else
			script.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	internal static T Find<T>(GameObject go) where T : class
	{
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			T t = mb as T;
			if (t != null)
				return t;
		}
		return null;
	}

	// The nearest container (panel or list item) above t, not t itself.
	internal static IUIContainer FindContainer(Transform t)
	{
		for (Transform p = t.parent; p != null; p = p.parent)
		{
			IUIContainer c = Find<IUIContainer>(p.gameObject);
			if (c != null)
				return c;
		}
		return null;
	}

	// On a device a panel that is out (dismissed and not coming in) is off screen: nothing in it can be touched.
	internal static bool InPanelOut(Transform t)
	{
		for (Transform p = t; p != null; p = p.parent)
		{
			UIPanelBase panel = p.GetComponent<UIPanelBase>();
			if (panel != null && !panel.IsGoingIn)
				return true;
		}
		return false;
	}

	internal static UIScrollList FindList(Transform t)
	{
		for (Transform p = t.parent; p != null; p = p.parent)
		{
			UIScrollList list = p.GetComponent<UIScrollList>();
			if (list != null)
				return list;
		}
		return null;
	}

	internal static Transform FindDescendant(Transform t, string name)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (c.name == name)
				return c;
			Transform d = FindDescendant(c, name);
			if (d != null)
				return d;
		}
		return null;
	}
}
