/*
 * Drives the human player's paddle from the pointer. Each Update casts the mouse position onto a
 * horizontal plane at the paddle's height, moves and tilts the paddle there, records the step in a
 * short movement queue and checks whether the ball crossed the paddle between frames. A hit, from
 * the trigger or from that check, reaches CollideWithBall, which turns the paddle's speed into a
 * target point and arc height and either kicks the ball or, while serving, starts the serve
 * coroutine. A serve is only allowed after the paddle has stayed behind the ball long enough;
 * until then the ball is half transparent. The camera moves on serves and turn changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerPaddleController : PlayerBase {
	
	public Plane tablePlane;
	public float tableCenterZ;
	
	public float minServeDistance = 0.5f;
	public float inactivityTimeout;
	
	public float timeNeededBehindBallToActivate = 0.5f;
	public float timeBehindBall;
	
	public bool isInServe;
	public bool canHitServe;
	
	public class Movement {
		public Vector3 position;
		public float deltaTime;
		
		public Movement(Vector3 pos, float time) {
			position = pos;
			deltaTime = time;
		}
	}
	
	public Queue<Movement> movementQueue;
	public int maxMovementQueueSize;
	
	public class Vector3Range {
		public Vector3 min;
		public Vector3 max;
		
		public Vector3 Clamp(Vector3 position) {
			position.x = Mathf.Clamp(position.x, min.x, max.x);
			position.y = Mathf.Clamp(position.y, min.y, max.y);
			position.z = Mathf.Clamp(position.z, min.z, max.z);
			return position;
		}
	}
	
	public Vector3Range speedRange;
	
	public class Area {
		public Vector2 position;
		public Vector2 size;
		
		public Area(Vector2 pos, Vector2 s) {
			position = pos;
			size = s;
		}
	}
	
	public Area targetArea;
	
	private void Awake()
	{
		Init();
		
		movementQueue = new Queue<Movement>();
		// With a cap of two samples, SpeedFromMovement reduces to the last frame's displacement
		// over that frame's deltaTime.
		maxMovementQueueSize = 2;
		
		maxPaddleRotation = 90;
		
	    speedRange = new Vector3Range();
		// Backward z speed is capped at -1. CollideWithBall ignores any negative z speed.
		speedRange.min = new Vector3(-15, 0, -1);
		speedRange.max = new Vector3(15, 0, 60);
		
		float width = 0.48f*table.width;
		// Targets span x from -0.48 to +0.48 table widths and z from 0.15 to 0.475 table lengths
		// past the centre.
		targetArea = new Area(new Vector2(-width, table.length*0.15f), new Vector2(width*2, table.length*0.325f));
        
		float tableY = myTransform.position.y;
		
		tableCenterZ = 0.0f;
        tablePlane = new Plane(Vector3.up, new Vector3(0, tableY, 0));
		
		prevMyPosition = myTransform.position;
		prevBallPosition = ball.transform.position;
		
		camera = GameObject.Find("Main Camera").GetComponent<CameraController>();
		minDistanceForCameraMove = 0.2f*table.width;
		
		cameraBounds = new CameraBounds();
		// Camera x is held within 0.45 table widths either side; y and z stay at the idle
		// position.
		var maxX = table.width*0.45f;
		cameraBounds.min = new Vector3(-maxX, camera.idlePosition.y, camera.idlePosition.z);
		cameraBounds.max = new Vector3(maxX, camera.idlePosition.y, camera.idlePosition.z);
	}
	
	void AddPositionToMovementQueue(Vector3 position, float deltaTime)
	{
		movementQueue.Enqueue(new Movement(position, deltaTime));
		
		// Oldest samples are dropped first, keeping only the most recent maxMovementQueueSize
		// steps.
		while(movementQueue.Count > maxMovementQueueSize) {
			movementQueue.Dequeue();
		}
	}
	
	override public void OnWillReceiveServe()
	{
		var posMove = camera.idlePosition;
		// On receiving a serve the camera moves sideways against the serve side by 0.15 table
		// widths, keeping its idle height and depth.
		posMove.x = -0.15f*table.width*match.ServeSide;
		camera.MoveTo(posMove, cameraSpeed);
	}
	
	Vector3 SpeedFromMovement() {
		Vector3 result = new Vector3();
		
		if(movementQueue.Count < 2) {
			return result;
		}
		
		var enumerator = movementQueue.GetEnumerator();
		enumerator.MoveNext();
		var position = enumerator.Current;
		while(enumerator.MoveNext()) {
			var pos = enumerator.Current;
			// Each step's velocity uses the later sample's deltaTime and is weighted by
			// 1/(count-1), giving the mean. Two samples at x 0 and 0.1 with deltaTime 0.02 give 5
			// units per second in x.
			result += (pos.position - position.position)/(pos.deltaTime)/(movementQueue.Count-1);
			position = pos;
		}
		
		Debug.Log("Speed: " + result);

		result = speedRange.Clamp(result);
		return result;
	}
	
	override public void OnBecomeActivePlayer()
	{
		// The camera heads for the ball's predicted highest point after the bounce, kept inside
		// cameraBounds.
		var position = ball.script.highestPositionAfterRebound;
		position = cameraBounds.Clamp(position);
		camera.MoveTo(position, cameraSpeed, minDistanceForCameraMove);
	}
	
	override public void StartServe()
	{
		isInServe = true;
		canHitServe = false;
		timeBehindBall = 0.0f;
		var color = ball.gameObject.renderer.material.color;
		
		color.a = 0.5f;
		ball.gameObject.renderer.material.color = color;
		
		// The ball is held still as kinematic until TakeServe releases it.
		ball.script.MakeKinematic(true);
		
		camera.MoveTo(camera.idlePosition, cameraSpeed);
	}
	
	void ServeUpdate()
	{
		if(!isInServe) {
			return;
		}
		
		// The paddle counts as behind the ball only when at least minServeDistance closer in z;
		// any frame not behind resets the timer.
		if(myTransform.position.z < (ball.transform.position.z - minServeDistance)) {
			timeBehindBall += Time.deltaTime;
		} else {
			timeBehindBall = 0;
		}
		
		if(timeBehindBall > timeNeededBehindBallToActivate) {
			canHitServe = true;
		}
		
		var color = ball.gameObject.renderer.material.color;
		
		color.a = canHitServe ? 1.0f : 0.5f;
		ball.gameObject.renderer.material.color = color;
	}
	
	void ServeTaken()
	{
		isInServe = false;
		var color = ball.gameObject.renderer.material.color;
		
		color.a = 1.0f;
		ball.gameObject.renderer.material.color = color;
	}
	
	void Update()
	{
		if(inactivityTimeout > 0) {
			inactivityTimeout -= Time.deltaTime;
		}
		
		ServeUpdate();
		
		if(match.IsPaused) {
			// Clearing this on pause makes the paddle ignore the pointer after resuming until a
			// new click or touch.
			madeFirstTouch = false;
			return;
		}
		
		if(Input.GetMouseButtonDown(0) || Input.touches.Length>0) {
			madeFirstTouch = true;
		}
		
		if(!madeFirstTouch) {
			return;
		}

		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float rayDistance = 0.0f;
        
        if (!tablePlane.Raycast(ray, out rayDistance)) {
            return;
        }
        
		Vector3 newPosition;
        newPosition = ray.GetPoint(rayDistance);
        newPosition.y = myTransform.position.y;
		
#region limit y
		// The paddle may not cross the table centre in z.
		if(newPosition.z > tableCenterZ) {
			newPosition.z = tableCenterZ;
		}
#endregion
		
        myTransform.position = newPosition;
		
		setRotationFromPosition(newPosition);
		
		AddPositionToMovementQueue(newPosition, Time.deltaTime);

		CheckIfBallTunneledThrough();
	}
	
	public Vector3 prevMyPosition;
	public Vector3 prevBallPosition;
	
	void CheckIfBallTunneledThrough()
	{
		if(isInServe && !canHitServe) {
			return;
		}
		
		var ballPos = ball.transform.position;
		var mePos = myTransform.position;
		
		var forward = myTransform.forward;
		forward.Normalize();
		
		// Both tests compare positions projected on the paddle's forward axis: the ball was ahead
		// of the paddle last frame and is not now, so it passed through it.
		var wasBefore = Vector3.Dot(prevBallPosition, forward) > Vector3.Dot(prevMyPosition, forward);
		var isAfter = Vector3.Dot(ballPos, forward) > Vector3.Dot(mePos, forward);
		
		if(wasBefore && !isAfter) {
			var diff = prevBallPosition - ballPos;
			diff.y = 0;

			// The ray length allows for both the paddle's and the ball's movement this frame.
			var m = Vector3.Distance(mePos, prevMyPosition) + Vector3.Distance(ballPos, prevBallPosition);
			
			diff.Normalize();
			// If the ball had no horizontal motion, or a serve is under way, the paddle's own
			// movement direction is used instead.
			if(diff.sqrMagnitude == 0 || isInServe) {
				diff = mePos - prevMyPosition;
				diff.Normalize();
			}
			
			RaycastHit hit;
			if(diff.sqrMagnitude > 0.0f && rigidbody.collider.Raycast(new Ray(ballPos, diff), out hit, m)) {
				CollideWithBall();
			} else {
				var diff2 = mePos - prevMyPosition;
				diff2.Normalize();
				// Fallback casts from the ball's previous position along the paddle's movement.
				if(diff2.sqrMagnitude > 0.0f && rigidbody.collider.Raycast(new Ray(prevBallPosition, diff2), out hit, m)) {
					CollideWithBall();
				}
			}
		}
		
		prevBallPosition = ballPos;
		prevMyPosition = mePos;
	}
	
	IEnumerator TakeServe(Vector3 positionOnTable, float height)
	{
		ball.script.MakeKinematic(false);
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		// Rescales z from half the table into the serve region: z at 0.25 table lengths becomes
		// half of serveRegionLength.
		positionOnTable.z = positionOnTable.z*table.serveRegionLength/(table.length*0.5f);
		
		KickBall(positionOnTable, height);
		inactivityTimeout = 0.5f;
		
		ServeTaken();
	}
	
	void OnTriggerEnterServe(Collider collider, Vector3 positionOnTable, float height)
	{
		if(!canHitServe) {
			return;
		}
		
		StartCoroutine(TakeServe(positionOnTable, height));
	}
	
	private bool madeFirstTouch = false;
	
	void CollideWithBall()
	{
		if(inactivityTimeout > 0) {
			return;
		}
		
		// Only the active player may hit, or anyone when the match has none.
		if(match.activePlayer != null && match.activePlayer.gameObject != gameObject) {
			return;
		}
		
		var pointOnTable = new Vector3(0, 0, table.length*0.25f);
		
		var ballPos = ball.transform.position;
		
		float regionY = 1.0f;
		
		var speed = SpeedFromMovement();
		
		var serveOffset = 0.2f;
		
		// Both values are fractions of the maximum speed; after clamping, x lies between -1 and 1
		// and z between about -0.017 and 1.
		var paddleSpeedX = speed.x/speedRange.max.x;
		var paddleSpeedZ = speed.z/speedRange.max.z;
		
		Debug.Log("Ny " + paddleSpeedZ);
		// A paddle moving backward never hits the ball.
		if(paddleSpeedZ < 0.0f) {
			return;
		}
		
		// Speed maps into the target depth: speed.z 30 gives 0.5, so z = 0.15L + 0.5 * 0.325L =
		// 0.3125L for table length L.
		pointOnTable.z = paddleSpeedZ * targetArea.size.y + targetArea.position.y;
		
		float maxOffsetX = 0;
		
		// The x offset reaches the right edge of the target area at full rightward speed and the
		// left edge at full leftward speed, starting from the ball's x.
		if(paddleSpeedX > 0.0f) {
			maxOffsetX = targetArea.position.x + targetArea.size.x - ballPos.x;
		} else {
			maxOffsetX = ballPos.x - targetArea.position.x;
		}
		
		pointOnTable.x = paddleSpeedX*maxOffsetX + ballPos.x;
		
		// Deeper targets get lower arcs: z = 0.3125L gives 1.35 - 0.3 * (0.1125 / 0.5) = 1.2825.
		regionY = 1.35f - 0.3f*((Mathf.Abs(pointOnTable.z)-serveOffset*table.length)/(table.length*0.5f));
		
		if(isInServe) {
			OnTriggerEnterServe(collider, pointOnTable, regionY);
		} else {
			KickBall(pointOnTable, regionY);
			camera.MoveTo(camera.idlePosition, cameraSpeed, minDistanceForCameraMove);
		}
		
		// Half a second of inactivity stops the same swing registering twice through both trigger
		// and crossing check.
		inactivityTimeout = 0.5f;
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Only an object named "Ball" counts as a hit.
		if(other.gameObject.name != "Ball") {
			return;
		}
		
		CollideWithBall();
	}
	
	private CameraController camera;
	private float cameraSpeed = 2.0f;
	
	public class CameraBounds {
		public Vector3 min;
		public Vector3 max;
		
		public Vector3 Clamp(Vector3 position) {
			return new Vector3(
				Mathf.Clamp(position.x, min.x, max.x),
				Mathf.Clamp(position.y, min.y, max.y),
				Mathf.Clamp(position.z, min.z, max.z));
		}
	}
	
	CameraBounds cameraBounds;
	float minDistanceForCameraMove;
}
