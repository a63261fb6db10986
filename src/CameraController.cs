/*
 * Moves its camera toward a target at a set speed every frame. The starting position is kept as
 * idlePosition and first target, and speed starts at 0, so the camera stays put until MoveTo is
 * called.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public Vector3 idlePosition;
	
	private Vector3 target;
	private float speed;
	
	void Awake()
	{
		idlePosition = transform.position;
		target = idlePosition;
	}
	
	public void MoveTo(Vector3 target, float speed)
	{
		this.target = target;
		this.speed = speed;
	}
	
	public void MoveTo(Vector3 target, float speed, float minDistance)
	{
		// Targets closer than minDistance are ignored, and the current target and speed are kept.
		if(Vector3.Distance(transform.position, target) < minDistance) {
			return;
		}
		MoveTo(target, speed);
	}
	
	void Update()
	{
		transform.position = Vector3.MoveTowards(transform.position, target, speed*Time.deltaTime);
	}
}
