using UnityEngine;

// The editor's component on level objects; levelLoad removes it when a level is played.
public class Dragable : MonoBehaviour
{
}
