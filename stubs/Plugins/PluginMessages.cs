// Stand-in plumbing for the plugin wrappers (not a real library): hands their answers to the managers on a later frame, as a native plugin's UnitySendMessage does.
using System;
using System.Collections.Generic;
using UnityEngine;

// Callers often subscribe to an event right after the call that raises it (e.g. showDialog, then
// dialogFailedEvent +=), so no answer is raised inside the call itself. The queue lives on a hidden
// object kept across scenes; a fresh engine drops the object and so any answer still pending.
internal class PluginMessages : MonoBehaviour
{
	const string ObjectName = "PluginMessages";
	readonly List<Action> pending = new List<Action>();

	internal static void Post(Action message)
	{
		GameObject go = GameObject.Find(ObjectName);
		PluginMessages runner = go != null ? go.GetComponent<PluginMessages>() : null;
		if (runner == null)
		{
			go = new GameObject(ObjectName);
			DontDestroyOnLoad(go);
			runner = go.AddComponent<PluginMessages>();
		}
		runner.pending.Add(message);
	}

	public void Update()
	{
		if (pending.Count == 0) return;
		Action[] now = pending.ToArray();
		pending.Clear();
		foreach (Action message in now) message();
	}
}
