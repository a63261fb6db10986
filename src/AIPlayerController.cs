using UnityEngine;
using System.Collections;

public class AIPlayerController : PlayerBase {
	public float speed = 5f;
	public float reach = 1.5f;
	public float aimError = 0.6f;
	
	private float serveWait = 1f;
	private Vector3 readyPosition;
	private Vector3 target;
	private float hitZ;
	private bool canHit;
	
	void Awake()
	{
		Init();
		readyPosition = myTransform.position;
		target = readyPosition;
	}
	
	public void SetDifficulty(PlayerInventory.Item difficulty)
	{
		int level = (int)difficulty;
		speed = 1f + 1.5f*level;
		reach = 0.5f + 0.5f*level;
		aimError = 1.8f - 0.4f*level;
	}
	
	override public void StartServe()
	{
		canHit = false;
		target = readyPosition;
		target.x = ball.transform.position.x;
		StartCoroutine(DoServe());
	}
	
	IEnumerator DoServe()
	{
		yield return new WaitForSeconds(serveWait);
		// The receiver's service box: x on the side opposite to ServeSide, z inside the serve region.
		var point = new Vector3(-match.ServeSide*Random.Range(0.1f, 0.4f)*table.width, table.topY, -Mathf.Sign(readyPosition.z)*Random.Range(0.45f, 0.9f)*table.serveRegionLength);
		ServeBall(point, table.netHeight + Random.Range(1.8f, 2.4f));
	}
	
	override public void OnBecomeActivePlayer()
	{
		canHit = true;
		// The ball is met at the top of its rebound, or 1 in front of the ready spot if that is
		// farther. Seen from above the flight is straight, through where the ball is and that top.
		var start = ball.transform.position;
		var top = ball.script.highestPositionAfterRebound;
		float sideSign = Mathf.Sign(readyPosition.z);
		hitZ = sideSign*Mathf.Min(top.z*sideSign, readyPosition.z*sideSign - 1f);
		target = new Vector3(start.x + (top.x - start.x)*(hitZ - start.z)/(top.z - start.z), readyPosition.y, hitZ);
	}
	
	override public void OnWillReceiveServe()
	{
		canHit = false;
		target = readyPosition;
	}
	
	void Update()
	{
		var position = Vector3.MoveTowards(myTransform.position, target, speed*Time.deltaTime);
		myTransform.position = position;
		
		if(!canHit || !match.isBallInGame || match.activePlayer.script != this || !match.ballHitOpponentSide) {
			return;
		}
		
		var ballPosition = ball.transform.position;
		float sideSign = Mathf.Sign(readyPosition.z);
		if((ballPosition.z - hitZ)*sideSign < 0) {
			return;
		}
		
		// One try a shot: out of reach the ball is missed.
		canHit = false;
		if(Vector2.Distance(new Vector2(ballPosition.x, ballPosition.z), new Vector2(position.x, position.z)) > reach) {
			return;
		}
		
		float width = 0.48f*table.width;
		var point = new Vector3(Random.Range(-width, width), table.topY, -sideSign*Random.Range(0.15f, 0.475f)*table.length);
		point.x += Random.Range(-aimError, aimError);
		point.z += Random.Range(-aimError, aimError);
		KickBall(point, table.netHeight + Random.Range(0.2f, 0.6f));
	}
}
