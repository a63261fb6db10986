using UnityEngine;

public class HandController : MonoBehaviour {
	private MatchController.TableHolder table;
	
	void Awake()
	{
		table = MatchController.TableHolder.Create();
		renderer.enabled = false;
	}
	
	/// <summary>
	/// Shows the hand behind the human's serve spot on the given side.
	/// </summary>
	public void MoveToIndicateServe(int side)
	{
		transform.position = new Vector3(side*table.width*0.05f, 1f, -table.length*0.5f - 1f);
		renderer.enabled = true;
	}
	
	public void StopIndicating()
	{
		renderer.enabled = false;
	}
}
