using UnityEngine;

public class editorInput : MonoBehaviour
{
	// The level object being edited; moveEditorCamera re-centres on it when zooming.
	public GameObject myObject;
}
