using UnityEngine;

public class BallController : MonoBehaviour {
	public Vector3 highestPositionAfterRebound;
	
	private float gravity = 9.81f;
	private float restitution = 0.7f;
	private float netDamping = 0.3f;
	private Vector3 velocity;
	private bool isKinematic = true;
	private MatchController match;
	private MatchController.TableHolder table;
	
	void Awake()
	{
		match = MatchController.Find();
		table = MatchController.TableHolder.Create();
	}
	
	public void MakeKinematic(bool kinematic)
	{
		isKinematic = kinematic;
		velocity = Vector3.zero;
	}
	
	/// <summary>
	/// Flies through z = 0 at height h and lands on point, with a constant horizontal speed.
	/// </summary>
	public void KickBallNetHeight(Vector3 point, float h)
	{
		Vector3 start = transform.position;
		// Fraction of the flight (and of the horizontal path) done when the ball reaches z = 0.
		float s = Mathf.Clamp(start.z/(start.z - point.z), 0.1f, 0.9f);
		float rise = Mathf.Max(h - start.y - s*(point.y - start.y), 0.05f);
		float time = Mathf.Sqrt(2*rise/(gravity*s*(1 - s)));
		Fly(start, point, time, (point.y - start.y + gravity*time*time/2)/time);
	}
	
	/// <summary>
	/// Flies with the top of the arc at height h and lands on point.
	/// </summary>
	public void ServeBall(Vector3 point, float h)
	{
		Vector3 start = transform.position;
		h = Mathf.Max(h, start.y);
		float vy = Mathf.Sqrt(2*gravity*(h - start.y));
		Fly(start, point, vy/gravity + Mathf.Sqrt(2*(h - point.y)/gravity), vy);
	}
	
	void Fly(Vector3 start, Vector3 point, float time, float vy)
	{
		isKinematic = false;
		velocity = (point - start)/time;
		velocity.y = vy;
		float bounceVy = (gravity*time - vy)*restitution;
		float topTime = bounceVy/gravity;
		highestPositionAfterRebound = new Vector3(point.x + velocity.x*topTime, point.y + bounceVy*topTime/2, point.z + velocity.z*topTime);
	}
	
	void FixedUpdate()
	{
		if(isKinematic) {
			return;
		}
		
		float dt = Time.fixedDeltaTime;
		Vector3 prev = transform.position;
		velocity.y -= gravity*dt;
		Vector3 pos = prev + velocity*dt;
		
		if((prev.z < 0) != (pos.z < 0) && pos.y < table.netHeight && pos.y >= table.topY) {
			// Drops back on the hitter's side.
			pos.x = prev.x;
			pos.z = prev.z;
			velocity.x *= -netDamping;
			velocity.z *= -netDamping;
			transform.position = pos;
			match.OnBallHitNet();
			return;
		}
		
		if(velocity.y < 0 && prev.y > table.topY && pos.y <= table.topY && table.isPositionInGame(pos)) {
			pos.y = table.topY;
			velocity.y *= -restitution;
			transform.position = pos;
			match.OnBallHitTable();
			return;
		}
		
		transform.position = pos;
	}
}
