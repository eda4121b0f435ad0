/*
 * Each frame, tracks the parent's x and z at a fixed height.
 */
using UnityEngine;


public class PlayerFollowPointer : MonoBehaviour 
{
	void Update()
	{
		Vector3 _tempPoition = transform.parent.transform.position;

		transform.position = new Vector3 (_tempPoition.x, 360.0714f, _tempPoition.z);
	
	}
}
