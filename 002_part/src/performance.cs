/*
 * On Awake this turns off shadowProjector and sets GameData.detail to "_low"; selectedPlatform and
 * the GUI fields play no part in that.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Machine Legos/Locomotion/performance")]
public class performance : MonoBehaviour
{
	public enum platform
	{
		iPad1Gen,
		iPad2Gen,
		iPad3Gen,
		iPhone3GS,
		iPodTouch3Gen,
		iPodTouch4Gen,
		iPhone4,
		iPhone4S,
		iPhone5,
		Unknown
	};
			
	public Transform interfaceGUI;
	public platform selectedPlatform;
	public Vector3 GUIScale;
	public GameObject shadowProjector;
	
	void Awake()
	{
		shadowProjector.SetActive(false);
		GameData.detail = "_low";
	}
	
}
