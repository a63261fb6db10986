/*
 * Holds what every paddle player shares: Init finds the scene's "Match" object, creates the ball
 * and table holders and picks up an optional "racket-bake" child as the racket.
 * setRotationFromPosition tilts that racket, or the player itself, by lateral position. ServeBall
 * and KickBall hand the shot to the ball's script, tell the match who hit and play the hit sound.
 * Subclasses supply the serve and turn callbacks.
 */
using UnityEngine;

public abstract class PlayerBase : MonoBehaviour {
	public MatchController.BallHolder ball;
	public MatchController.TableHolder table;
	public MatchController match;
	public Transform racket;
	public Transform myTransform;
	public AudioSource mySource;
	public AudioClip hitBallClip;
	public float maxPaddleRotation = 45;
	
	public abstract void StartServe();
	public abstract void OnBecomeActivePlayer();
	public abstract void OnWillReceiveServe();
	
	public void Init()
	{
		GameObject matchObject = GameObject.Find("Match");
		match = matchObject.GetComponent<MatchController>();
		
		ball = MatchController.BallHolder.Create();
		table = MatchController.TableHolder.Create();
		
		myTransform = transform;
		
		racket = null;
		
		if(myTransform.Find("racket-bake") != null) {
            racket =  myTransform.Find("racket-bake").transform;
        }
	}
	
	public void setRotationFromPosition(Vector3 position) {
		setRotationFromPosition(position, racket ?? myTransform);
	}
	
	public void setRotationFromPosition(Vector3 position, Transform transform) {
		// Tilt grows linearly with x over half the table width and is clamped: with 45 degrees and
		// x at a quarter of the width, angle is 22.5 and the z rotation is -22.5.
		float angle = Mathf.Clamp(maxPaddleRotation*position.x/(table.width/2), -maxPaddleRotation, maxPaddleRotation);
        transform.rotation = Quaternion.Euler(0, 0, -angle);
	}
	
	public void PlaySound(AudioClip clip, float volume) {
		if (clip == null || mySource == null) {
			return;
		}
		Debug.Log("Volume " + volume);
		mySource.PlayOneShot(clip, Mathf.Clamp01(volume));
	}
	
	public void ServeBall(Vector3 pointOnTable, float hm) {
		ball.script.ServeBall(pointOnTable, hm);
		match.OnPlayerHitBall(gameObject);
		// Volume is the z distance from the player to the target over table length, kept within
		// 0.5 to 1, so even short shots play at half volume or more.
		PlaySound(hitBallClip, Mathf.Clamp((Mathf.Abs(pointOnTable.z)+Mathf.Abs(myTransform.position.z))/table.length, 0.5f, 1.0f));
	}
	
	public void KickBall(Vector3 pointOnTable, float hm) {
		ball.script.KickBallNetHeight(pointOnTable, hm);
		match.OnPlayerHitBall(gameObject);
		PlaySound(hitBallClip, Mathf.Clamp((Mathf.Abs(pointOnTable.z)+Mathf.Abs(myTransform.position.z))/table.length, 0.5f, 1.0f));
	}
}
