/*
 * A chase camera that sets its rotation and position directly from target each physics step, and
 * because of ExecuteInEditMode it repeats the same logic in Update while the editor is not
 * playing. An offset built from horizontal velocity and Tilt turns the aim point sideways and
 * shifts the camera along z. targetHeight is never assigned in this class, so it stays 0.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
[ExecuteInEditMode]
[System.Serializable]
public class CameraControl2 : MonoBehaviour
{


    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    public float ahead = 5.0f;

    public int Tilt;
    public Transform target;

    public float speed = 0.1f;
    public float origCameraZ;
    private float targetHeight;



	
	// Use this for initialization
	public virtual void  Start (){
        print("Started in Edit Mode");
	}

    public virtual void FixedUpdate()
    {
        // For example, velocity x = 20 gives 4, and 40 gives 8, which is clamped to 6.
        float a = target.rigidbody.velocity.x / 5;
        if (a <= 6) { } else { a = 6; };
        if (a >= -6) { } else { a = -6; };
        a = a + Tilt;
        // The camera aims a units to the side of the target, so faster sideways motion looks
        // further ahead.
        Vector3 targetPos = target.position - transform.position + new Vector3(a, 0, 0);
        Quaternion rot = Quaternion.LookRotation(targetPos);
        transform.rotation = rot;

        float f = ahead + target.position.x;
        var g = transform.position;
        g.x = f;
        transform.position = g;

        float h = target.position.y + height;
        var i = transform.position;
        i.y = h;
        transform.position = i;

        // For example, origCameraZ -10 with target y 2 and a = 4 gives z = -16.
        float j = origCameraZ + (targetHeight - target.position.y) - a;
        var k = transform.position;
        k.z  = j;
        transform.position = k;
    }

    public virtual void Update()
    {
        // Update runs only in edit mode, with a narrower ±4 clamp on the offset.
        if (!Application.isPlaying)
        {

            float a = target.rigidbody.velocity.x / 5;
            if (a <= 4) { } else { a = 4; };
            if (a >= -4) { } else { a = -4; };
            a = a + Tilt;
            Vector3 targetPos = target.position - transform.position + new Vector3(a, 0, 0);
            Quaternion rot = Quaternion.LookRotation(targetPos);
            transform.rotation = rot;

            float f = ahead + target.position.x;
            var g = transform.position;
            g.x = f;
            transform.position = g;

            float h = target.position.y + height;
            var i = transform.position;
            i.y = h;
            transform.position = i;

            // Unlike FixedUpdate, z uses the unclamped velocity / 3 rather than a.
            float j = origCameraZ + (targetHeight - target.position.y) - target.rigidbody.velocity.x / 3;
            var k = transform.position;
            k.z = j;
            transform.position = k;
        }
	}
	
    public virtual void LateUpdate()
    {
    }
	public virtual void  Main (){ 
	}
	

}
