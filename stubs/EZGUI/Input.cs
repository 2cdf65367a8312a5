// Stand-in for the EZ GUI kit's pointer input (not the real library): a small working replacement written from this project's callers.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }

	public INPUT_EVENT evt;
	public IUIObject targetObj;
	public float activeTime;
	public Vector3 devicePos;
	public Vector3 origPos;
	public Vector3 inputDelta;
}

// Host side, called by the example; not EZ GUI API. Touches the control (any AutoSpriteControlBase), list item
// container, or panel with an input delegate found on the object or, failing that, on its nearest ancestor.
// A press is PRESS, a release after it TAP (released over the control); a tap is both at once. While held, NO_CHANGE
// arrives every frame (and a repeat button sends its method). Each returns false when nothing took the touch
// (no such control, or it is inactive, disabled or in a panel that is out).
public static class EZInput
{
	public static bool Tap(GameObject go)
	{
		return Touch(go, true, true);
	}

	public static bool Press(GameObject go)
	{
		return Touch(go, true, false);
	}

	public static bool Release(GameObject go)
	{
		return Touch(go, false, true);
	}

	// Drags a draggable control to local x, y and drops it there. Nothing is under it, so the drop is cancelled: the
	// drag-drop delegates get Begin, Update, Cancelled, CancelDone, and the control goes back to where it was unless one of
	// them set DropHandled. The input delegates get PRESS, DRAG and RELEASE_OFF. A control that is not draggable only
	// gets the input events.
	public static bool Drag(GameObject go, float x, float y)
	{
		AutoSpriteControlBase control = go != null ? go.GetComponent<AutoSpriteControlBase>() : null;
		if (control == null || !control.AcceptsInput)
			return false;
		POINTER_INFO ptr = Pointer(control, POINTER_INFO.INPUT_EVENT.PRESS);
		control.HandleInput(ref ptr);
		Vector3 origin = control.transform.localPosition;
		bool dragging = control.IsDraggable;
		if (dragging)
		{
			control.DropHandled = false;
			control.DragDrop(EZDragDropEvent.Begin, Pointer(control, POINTER_INFO.INPUT_EVENT.DRAG));
		}
		ptr = Pointer(control, POINTER_INFO.INPUT_EVENT.DRAG);
		ptr.inputDelta = new Vector3(x - origin.x, y - origin.y, 0f);
		control.HandleInput(ref ptr);
		if (dragging)
		{
			control.transform.localPosition = new Vector3(x, y, origin.z);
			control.DragDrop(EZDragDropEvent.Update, Pointer(control, POINTER_INFO.INPUT_EVENT.DRAG));
		}
		control.held = false;
		ptr = Pointer(control, POINTER_INFO.INPUT_EVENT.RELEASE_OFF);
		control.HandleInput(ref ptr);
		if (dragging)
		{
			control.DragDrop(EZDragDropEvent.Cancelled, Pointer(control, POINTER_INFO.INPUT_EVENT.RELEASE_OFF));
			control.DragDrop(EZDragDropEvent.CancelDone, Pointer(control, POINTER_INFO.INPUT_EVENT.RELEASE_OFF));
			if (!control.DropHandled)
				control.transform.localPosition = origin;
		}
		return true;
	}

	static bool Touch(GameObject go, bool down, bool up)
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			AutoSpriteControlBase control = t.GetComponent<AutoSpriteControlBase>();
			if (control != null)
				return TouchControl(control, down, up);
			UIListItemContainer item = t.GetComponent<UIListItemContainer>();
			if (item != null)
				return TouchItem(item, up);
			UIPanelBase panel = t.GetComponent<UIPanelBase>();
			if (panel != null && panel.HasInputDelegate)
				return TouchPanel(panel, down, up);
		}
		return false;
	}

	static bool TouchControl(AutoSpriteControlBase control, bool down, bool up)
	{
		if (!control.AcceptsInput)
		{
			control.held = false;
			return false;
		}
		if (!down && !control.held)
			return false;
		if (down)
		{
			POINTER_INFO press = Pointer(control, POINTER_INFO.INPUT_EVENT.PRESS);
			control.HandleInput(ref press);
			control.held = !up;
		}
		if (up)
		{
			control.held = false;
			POINTER_INFO tap = Pointer(control, POINTER_INFO.INPUT_EVENT.TAP);
			control.HandleInput(ref tap);
		}
		return true;
	}

	static bool TouchItem(UIListItemContainer item, bool up)
	{
		UIScrollList list = EZGUIUtil.FindList(item.transform);
		if (!item.gameObject.activeInHierarchy || !item.controlIsEnabled || EZGUIUtil.InPanelOut(item.transform) || (list != null && !list.controlIsEnabled))
			return false;
		if (up && list != null)
		{
			list.LastClickedControl = item;
			list.InvokeMethod();
		}
		return true;
	}

	static bool TouchPanel(UIPanelBase panel, bool down, bool up)
	{
		if (!panel.gameObject.activeInHierarchy || !panel.controlIsEnabled || EZGUIUtil.InPanelOut(panel.transform))
			return false;
		if (down)
		{
			POINTER_INFO press = Pointer(panel, POINTER_INFO.INPUT_EVENT.PRESS);
			panel.HandleInput(ref press);
		}
		if (up)
		{
			POINTER_INFO tap = Pointer(panel, POINTER_INFO.INPUT_EVENT.TAP);
			panel.HandleInput(ref tap);
		}
		return true;
	}

	internal static POINTER_INFO Pointer(IUIObject target, POINTER_INFO.INPUT_EVENT evt)
	{
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		ptr.targetObj = target;
		ptr.activeTime = Time.time;
		ptr.devicePos = target.transform.position;
		ptr.origPos = ptr.devicePos;
		return ptr;
	}
}
