/*
 * Instantiates a random banners/bannerN prefab as a child, then sets its local offset and
 * rotation.
 */
using System;
using UnityEngine;

public class billboard : MonoBehaviour
{
	private void Start()
	{
		// Rounding a value in 0.51 to 5.2 gives 1 to 5; for example, 4.6 becomes 5. Banners 4 and
		// 5 get their own offsets, and the rest sit at height 10.
		float num = UnityEngine.Random.Range(0.51f, 5.2f);
		int num2 = Mathf.RoundToInt(num);
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("banners/banner" + num2), base.transform.position, base.transform.rotation) as GameObject;
		gameObject.transform.parent = base.transform;
		if (num2 == 5)
		{
			gameObject.transform.localPosition = new Vector3(-0.1f, 9.2f, 1.1f);
		}
		else if (num2 == 4)
		{
			gameObject.transform.localPosition = new Vector3(0f, 9f, 1.1f);
		}
		else
		{
			gameObject.transform.localPosition = new Vector3(0f, 10f, 1.1f);
		}
		gameObject.transform.localEulerAngles = new Vector3(3f, 180f, 0f);
	}
}
