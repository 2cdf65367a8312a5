/*
 * On start, this may deactivate its own object, and it sets an assigned SpriteText to the to
 * string.
 */
using UnityEngine;

public class actionsIfDroid : MonoBehaviour
{
	public SpriteText changeText;
	public string to = string.Empty;
	public bool hideObject = true;
	private void Start()
	{
		if (this.hideObject)
		{
			base.gameObject.SetActive(false);
		}
		if (this.changeText != null)
		{
			this.changeText.Text = this.to;
		}
	}
}
