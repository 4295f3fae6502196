/*
 * Draws a fixed 50-unit line forward from this object each frame, shown only after LaserSwitch has
 * toggled the flag on.
 */
using UnityEngine;

[System.Serializable]
public class LaserSite : MonoBehaviour
{

    private bool Laser;


    private LineRenderer lr;

    public void Start()
    {
        lr = (LineRenderer)this.GetComponent(typeof(LineRenderer));
        lr.enabled = Laser;
    }

    public void  Update() {
	    lr.enabled = Laser;
	    
	    Ray ray = new Ray(this.transform.position, this.transform.forward);
	    lr.SetPosition(0, ray.origin);
	    // The end point ignores colliders, so the line always has full length.
	    Vector3 point = ray.GetPoint(50);
	    lr.SetPosition(1, point);
    }

    public void  LaserSwitch() {
	    // Each call flips the flag, and Update applies it the next frame.
	    Laser = !Laser;
    }
}
