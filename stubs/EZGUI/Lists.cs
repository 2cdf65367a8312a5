// Stand-in for the EZ GUI kit's scroll lists (not the real library): a small working replacement written from this project's callers.
using System.Collections.Generic;
using UnityEngine;

// A list item made of child controls; Data is one value with the public field data.
public class UIListItemContainer : MonoBehaviour, IUIListObject, IUIContainer
{
	public object data;
	int index = -1;
	bool enabledControl = true;
	bool draggable;
	bool dropHandled;
	string ownText = "";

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

	// The first SpriteText under the item, else the item's own string.
	public string Text
	{
		get
		{
			SpriteText st = GetComponentInChildren<SpriteText>();
			return st != null ? st.Text : ownText;
		}
		set
		{
			ownText = value ?? "";
			SpriteText st = GetComponentInChildren<SpriteText>();
			if (st != null)
				st.Text = ownText;
		}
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

	// The sprite or control of that name anywhere under the item.
	public SpriteRoot GetElement(string elementName)
	{
		Transform t = EZGUIUtil.FindDescendant(transform, elementName);
		return t != null ? t.GetComponent<SpriteRoot>() : null;
	}

	public SpriteText GetTextElement(string elementName)
	{
		Transform t = EZGUIUtil.FindDescendant(transform, elementName);
		return t != null ? t.GetComponent<SpriteText>() : null;
	}
}

public class UIListItem : UIButton, IUIListObject
{
}

// Items are children of the list, laid out from its origin itemSpacing apart (down or to the right); the scroll
// position is kept as a value from 0 (first item) to 1 (last item).
public class UIScrollList : MonoBehaviour, IUIObject
{
	public enum ORIENTATION { HORIZONTAL, VERTICAL }

	public ORIENTATION orientation = ORIENTATION.VERTICAL;
	public float itemSpacing = 1f;
	public bool snap;
	public bool clipContents = true;
	public GameObject[] sceneItems = new GameObject[0];
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	readonly List<IUIListObject> items = new List<IUIListObject>();
	float scrollPos;
	float scrollFrom, scrollTarget, scrollStart, scrollDuration;
	bool scrolling;
	bool enabledControl = true;
	bool draggable;
	bool dropHandled;
	object data;

	public int Count
	{
		get { return items.Count; }
	}

	public IUIListObject LastClickedControl { get; internal set; }

	public float ScrollPosition
	{
		get { return scrollPos; }
	}

	public bool controlIsEnabled
	{
		get { return enabledControl; }
		set { enabledControl = value; }
	}

	public IUIContainer Container
	{
		get { return EZGUIUtil.FindContainer(transform); }
	}

	public object Data
	{
		get { return data; }
		set { data = value; }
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

	void Start()
	{
		foreach (GameObject go in sceneItems)
		{
			if (go != null)
				AddItem(go);
		}
	}

	// A scroll to an item moves the list there over its scroll time (real time), frame by frame.
	void Update()
	{
		if (!scrolling)
			return;
		float t = (Time.realtimeSinceStartup - scrollStart) / scrollDuration;
		scrolling = t < 1f;
		scrollPos = scrolling ? Mathf.Lerp(scrollFrom, scrollTarget, t) : scrollTarget;
	}

	internal void InvokeMethod()
	{
		EZGUIUtil.Send(scriptWithMethodToInvoke, methodToInvoke);
	}

	public IUIListObject CreateItem(GameObject prefab)
	{
		return CreateItem(prefab, null);
	}

	public IUIListObject CreateItem(GameObject prefab, string text)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		Vector3 scale = prefab.transform.localScale;
		Quaternion rotation = prefab.transform.localRotation;
		go.transform.parent = transform;
		go.transform.localScale = scale;
		go.transform.localRotation = rotation;
		go.transform.localPosition = Vector3.zero;
		IUIListObject item = AddItem(go);
		if (text != null)
			item.Text = text;
		return item;
	}

	// The object itself joins the list (it is not copied); one without a list component gets a UIListItemContainer.
	public IUIListObject AddItem(GameObject itemGO)
	{
		IUIListObject item = EZGUIUtil.Find<IUIListObject>(itemGO);
		if (item == null)
			item = itemGO.AddComponent<UIListItemContainer>();
		AddItem(item);
		return item;
	}

	public void AddItem(IUIListObject item)
	{
		InsertItem(item, items.Count);
	}

	public void InsertItem(IUIListObject item, int position, bool doEasing = false)
	{
		items.Remove(item);
		if (item.transform.parent != transform)
			item.transform.parent = transform;
		items.Insert(Mathf.Clamp(position, 0, items.Count), item);
		PositionItems();
	}

	// Without destroy the item leaves the list's hierarchy (parent null) and can be inserted again.
	public void RemoveItem(IUIListObject item, bool destroy, bool doEasing = false)
	{
		if (item == null || !items.Remove(item))
			return;
		Drop(item, destroy);
		PositionItems();
	}

	public void RemoveItem(int index, bool destroy, bool doEasing = false)
	{
		if (index >= 0 && index < items.Count)
			RemoveItem(items[index], destroy, doEasing);
	}

	public void ClearList(bool destroy)
	{
		foreach (IUIListObject item in items.ToArray())
			Drop(item, destroy);
		items.Clear();
		scrollPos = 0f;
		scrolling = false;
	}

	void Drop(IUIListObject item, bool destroy)
	{
		item.Index = -1;
		if (destroy)
			Destroy(item.gameObject);
		else
			item.transform.parent = null;
	}

	public IUIListObject GetItem(int index)
	{
		return index >= 0 && index < items.Count ? items[index] : null;
	}

	// Sets each item's Index and its local x/y (z is kept).
	public void PositionItems()
	{
		for (int i = 0; i < items.Count; i++)
		{
			items[i].Index = i;
			Transform t = items[i].transform;
			float offset = i * itemSpacing;
			t.localPosition = orientation == ORIENTATION.VERTICAL ? new Vector3(0f, -offset, t.localPosition.z) : new Vector3(offset, 0f, t.localPosition.z);
		}
	}

	public void RepositionItems()
	{
		PositionItems();
	}

	public void ScrollListTo(float pos)
	{
		scrollPos = Mathf.Clamp01(pos);
		scrolling = false;
	}

	public void ScrollToItem(int index, float scrollTime)
	{
		scrollFrom = scrollPos;
		scrollTarget = items.Count > 1 ? Mathf.Clamp01((float)index / (items.Count - 1)) : 0f;
		scrollStart = Time.realtimeSinceStartup;
		scrollDuration = scrollTime;
		scrolling = scrollTime > 0f;
		if (!scrolling)
			scrollPos = scrollTarget;
	}

	public void ScrollToItem(IUIListObject item, float scrollTime)
	{
		int index = items.IndexOf(item);
		if (index >= 0)
			ScrollToItem(index, scrollTime);
	}
}
