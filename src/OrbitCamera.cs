/*
 * Moves the object every physics step around a horizontal circle of OrbitRadius about OrbitCenter,
 * keeping its current height, and turns it to face the center.
 */
using UnityEngine;

public class OrbitCamera : MonoBehaviour
{
    public float OrbitRadius = 15.0f;
	public float OrbitSpeed = 10.0f;				// degrees per second
	public Vector3 OrbitCenter = new Vector3(0, 0, 0);

    private Transform myTransform;
	
    private float angle = 0.0f;
    
	void Awake() 
	{		
		this.myTransform = this.transform;
    }

    void Start()
    {
    }

    void FixedUpdate()
    {				
        // Main Orbit code        
        this.angle += (Mathf.Deg2Rad * (this.OrbitSpeed * Time.fixedDeltaTime));
        // The angle grows by OrbitSpeed in radians per step. For example, 10 deg/s with a 0.02 s
        // step adds about 0.0035 rad.
        Vector3 pos = this.transform.position;        
        pos.x = Mathf.Cos(this.angle) * this.OrbitRadius + this.OrbitCenter.x;
        pos.z = Mathf.Sin(this.angle) * this.OrbitRadius + this.OrbitCenter.z;        
		this.myTransform.position = pos;
        this.myTransform.LookAt(this.OrbitCenter);
    }
}
