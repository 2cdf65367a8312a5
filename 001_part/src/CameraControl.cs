/*
 * A follow camera whose FixedUpdate chooses one behaviour per physics step from a chain of flags
 * (simple, cannonActive, deathScene, Active, then message), where the first true flag wins and
 * nothing moves if none is set. Start records the camera's offsets from target, its starting z and
 * its x and y rotation, and the Active branch and revert both build on these stored values. revert
 * resets the camera onto a new target using those offsets and clears deathScene and message. Any
 * photoShoot value above zero freezes the camera.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
[System.Serializable]
public class CameraControl : MonoBehaviour
{
	public bool simple = false;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float ahead = 5.0f;
    public bool blieprintOn = false;
	public bool message = false;
	public int Tilt; 
	public Transform target;
    public Transform bikeTarget;
	public Transform editorCamera;
	public float editorCameraInitX;
    public int direction = 10;
    public GameObject cannonTarget;
    public float speed = 0.1f;
    public float origCameraZ;
    private float targetHeight;
    private float fixedY;
    private float fixedX;
    private float fixedRotY;
    private float fixedRotX;
    public int photoShoot = 0;
    private float xrot;
    public float smooth = 0.3f;
    public float deathSceneDistance = 5.0f;
    float yVelocity = 0.0f;
    public bool deathScene = false;
    public bool cannonActive = false;
    public bool Active = false;
	public float rot;
	public float thisRot;
	private float total;

	
	// Use this for initialization
	public virtual void  Start (){
        // origCameraZ is the baseline z that the Active branch pulls back from and that the height
        // correction measures against.
        origCameraZ = transform.position.z;
        fixedY = transform.position.y - target.position.y;
        fixedX = transform.position.x - target.position.x;
        targetHeight = target.position.y;

        fixedRotY = transform.rotation.eulerAngles.y;
        fixedRotX = transform.rotation.eulerAngles.x;

        // A non-simple camera starts at z = distance, and the Active branch also uses distance as
        // its lower bound for z.
        if (simple == false) { 
			Vector3 pos = transform.position;
			pos.z = distance;
			transform.position = pos;
		}
        thisRot = transform.eulerAngles.z;
        // bikeTarget keeps the starting target, and later reassignments of target do not change
        // it.
        bikeTarget = target;
	}
	
	

    public virtual void revert(Transform trans) {
        deathScene = false;
        message = false;
        target = trans;

        Vector3 pos = transform.position;
        // Height drops by 0.08 for each unit of z the camera has moved from origCameraZ. For
        // example, a camera 10 units past origCameraZ sits 0.8 lower.
        pos.y = target.position.y + fixedY - (transform.position.z - origCameraZ) * 0.08f;
        transform.position = pos;

        pos = transform.position;
        pos.x = target.position.x + fixedX;
        transform.position = pos;

        Quaternion rotation = transform.rotation;
        Vector3 angles = rotation.eulerAngles;
        angles.y = fixedRotY;
        rotation.eulerAngles = angles;
        transform.rotation = rotation;

        rotation = transform.rotation;
        angles = rotation.eulerAngles;
        angles.x = fixedRotX;
        rotation.eulerAngles = angles;
        transform.rotation = rotation;
    }

	public virtual void  FixedUpdate (){
		// A photoShoot of 1 becomes 2 without moving the camera, and values above 1 return at
		// once, so every positive value freezes the camera.
		if(photoShoot==1)
		photoShoot=2;
		else if(photoShoot>1)
			return;
		else
		{
		if(simple==true)
        {
			Vector3 pos = transform.position;
			pos.y = target.position.y + fixedY;
			transform.position = pos;

			pos = transform.position;
			pos.x = target.position.x + fixedX;
			transform.position = pos;
		}
		else if(cannonActive == true) 
		{
			Vector3 pos = transform.position;
			// These factors use the fixed timestep, for example 0.02 * 0.5 = 0.01 per step, so the
			// camera slowly eases to a point 3 above and 70 behind the target.
			pos.y = Mathf.Lerp(transform.position.y, target.position.y+3, Time.deltaTime * 0.5f);
			transform.position = pos;
			
			pos = transform.position;
			pos.x = Mathf.Lerp(transform.position.x, target.position.x, Time.deltaTime * 0.5f);
			transform.position = pos;
			
			pos = transform.position;
			pos.z = Mathf.Lerp(transform.position.z, target.position.z-70, Time.deltaTime * 1f);
			transform.position = pos;
			
			// The camera aims 10 units above the target instead of at its pivot.
			Quaternion lookRotation = Quaternion.LookRotation(target.position+new Vector3(0,10,0) - transform.position);	
			transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime*2);
        }
		else if(deathScene == true) 
		{
			Vector3 pos = transform.position;
			// The camera drifts very slowly to just below, left of and behind the target, while
			// LookAt keeps the target centred every step.
			pos.y = Mathf.Lerp (transform.position.y,target.position.y-1,Time.deltaTime * 0.02f);
			transform.position = pos;

			pos = transform.position;
			pos.x = Mathf.Lerp (transform.position.x,target.position.x -2,Time.deltaTime * 0.2f);
			transform.position = pos;
			
			pos = transform.position;
			pos.z = Mathf.Lerp (transform.position.z,target.position.z - 3,Time.deltaTime * 0.02f);
			transform.position = pos;
			
			transform.LookAt(target);
		}
		else if(Active == true)
		{
                    Vector3 pos = transform.position;
                    // Above y = 20, the target height gains 0.2 per extra unit, capped at 9. For
                    // example, y = 35 adds 3. A factor of deltaTime * 15 (0.3 at a 0.02 step)
                    // tracks height closely.
                    pos.y = Mathf.Lerp (transform.position.y,target.position.y  + (target.position.y <= 20 ? 0 : Mathf.Clamp((target.position.y-20)*0.2f,0f,9f)) + fixedY - (transform.position.z - origCameraZ)*0.08f,Time.deltaTime * 15);
                    transform.position = pos;
                    
                    pos = transform.position;
                    pos.x = target.position.x + fixedX;
                    transform.position = pos;
                   
                    rot = target.rotation.x;

                    // The camera pulls back with squared speed and target height. For example,
                    // sqrMagnitude 100 moves it 5 units.
                    float cameraZ =  origCameraZ  - (target.rigidbody.velocity.sqrMagnitude*0.05f) -  (target.position.y-fixedY);
                    // The z value is clamped by origCameraZ first and then by distance, so if
                    // distance exceeds origCameraZ the result is always distance.
                    if (cameraZ > origCameraZ)
                        cameraZ = origCameraZ;
                    if (cameraZ < distance)
                        cameraZ = distance;

                    pos = transform.position;
                    // The constant 0.01 factor is not scaled by time and eases z slowly. Each unit
                    // of target height pulls the camera a further 0.12 back.
                    pos.z = Mathf.Lerp (transform.position.z,cameraZ  - target.position.y*0.12f, 0.01f);
                    transform.position = pos;

                    // Yaw leans with horizontal velocity, limited to the range -2*Tilt to Tilt,
                    // and is reduced by up to 5 degrees for speed and up to 5 for height.
                    float targetYaw = fixedRotY + Mathf.Clamp(target.rigidbody.velocity.x * Tilt, -Tilt * 2, Tilt) - Mathf.Clamp(target.rigidbody.velocity.sqrMagnitude*0.01f,0,5) - Mathf.Clamp(target.position.y-fixedY,0,5);
                    Quaternion rotation = transform.rotation;
                    Vector3 angles = rotation.eulerAngles;
                    // LerpAngle takes the short way across the 0/360 wrap.
                    angles.y = Mathf.LerpAngle(transform.rotation.eulerAngles.y, targetYaw, Time.deltaTime);
                    rotation.eulerAngles = angles;
                    transform.rotation = rotation;

                    // Above y = 20, pitch rises one degree per unit, capped at 24. For example,
                    // fixedRotX 10 at y = 30 gives 20.
                    if (target.position.y > 20)
                    {
                        xrot = fixedRotX + (target.transform.position.y - 20);
                        if(xrot>24)
                        xrot=24;
                    }
                    else
                    {
                        xrot = fixedRotX;
                    }
                   transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(xrot, transform.rotation.eulerAngles.y,transform.rotation.eulerAngles.z), Time.deltaTime * 3);
		}
		else if(message==true)
		{
			// The camera eases to z = distance and y = 9 while turning to face the target.
			Vector3 pos = transform.position;
			pos.z = Mathf.Lerp (transform.position.z,distance,Time.deltaTime);
			transform.position = pos;
			
			pos = transform.position;
			pos.y = Mathf.Lerp (transform.position.y,9,Time.deltaTime);
			transform.position = pos;

            Quaternion lookRotation = Quaternion.LookRotation(target.position - transform.position);	
			transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime*2);
		}
		}
	}
    
	public virtual void  Main (){ 
	}

}
