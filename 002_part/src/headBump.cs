using UnityEngine;

public class headBump : MonoBehaviour {

    public PlayerScript controlScript;

	/// <summary>
	/// A hit on the helmet spawns the ragdoll when it is hard enough and not from a pickup, a harmless
	/// prop or the bike itself.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
        if (controlScript == null) { return; }
        foreach (ContactPoint contact in collision.contacts) {
            if (contact.otherCollider.name == "ActiveHelmet") {
                print("HeadBumb");
                if ((collision.gameObject.name != "Dollar") && (collision.gameObject.name != "MainBody") && (collision.gameObject.name != "Cone") && (collision.gameObject.name != "Cube")) {
                    // Squared speed, so 100 means a relative speed above 10.
                    float force = collision.relativeVelocity.sqrMagnitude;
                    print("HeadBumb:" + collision.gameObject.name + " at force:" + force);
                    if (force > 100) { controlScript.spawnRagdoll(); }

                }
            }
                
        }
    }
}
