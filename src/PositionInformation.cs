using UnityEngine;


/// <summary>
/// A ring button of InterfaceTouch. While _expand is set it flies from where InterfaceTouch placed it
/// (the ring's centre) to its assigned viewport point; once cleared it flies back and hides there.
/// </summary>
public class PositionInformation : MonoBehaviour 
{
	public Vector3 _setAssignedPosition;
	public bool _expand = false;
	public float _speed = 20.0f;

	Vector3 _centre;

	void Start()
	{
		_centre = transform.position;
	}

	void Update()
	{
		Vector3 _target = (_expand) ? Camera.main.ViewportToWorldPoint (_setAssignedPosition) : _centre;
		transform.position = Vector3.MoveTowards (transform.position, _target, _speed * Time.deltaTime);

		//--Collapsed At The Centre--
		if (!_expand && transform.position == _centre)
		{
			gameObject.SetActive (false);
		}
	}//--End Method--
}
