// Stand-ins for small plug-in components the scenes carry: the touch-pad Joystick (the host moves and
// turns the player in its place), the enemy gun's GunParticles, and ThirdPersonCamera, a type the game
// declares and never calls.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public bool touchPad;
}

public class GunParticles : MonoBehaviour
{
	public bool emitting;
	public void ChangeState(bool state) { emitting = state; }
}

public class ThirdPersonCamera : MonoBehaviour
{
}
