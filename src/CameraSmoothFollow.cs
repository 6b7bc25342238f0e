using System;
using UnityEngine;

[Serializable]
public class CameraSmoothFollow : MonoBehaviour
{
	/// <summary>
	/// The chase view; GameGUI's camera button sets the close view.
	/// </summary>
	public float height = 5;
	public float distance = 10;
	public float TransformPosZ = 0;

	private GameObject target;

	public virtual void Start ()
	{
		target = GameObject.Find(GameControl.PlayerBike);
	}

	/// <summary>
	/// The camera stands height above and distance behind the bike, looking at the point TransformPosZ ahead of it.
	/// </summary>
	public virtual void LateUpdate ()
	{
		Vector3 bike = target.transform.position;
		transform.position = bike + new Vector3(0, height, -distance);
		transform.LookAt(bike + new Vector3(0, 0, TransformPosZ));
	}
}
