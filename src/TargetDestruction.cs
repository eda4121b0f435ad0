/*
 * Breaks a target apart on a missile hit, relying on its child layout: the last child is a view
 * shown during the effect, the two before it hold particle effects, and the rest are debris.
 * Destruction restricts the main camera to the top half of the screen, slows time to 0.3 and
 * schedules recovery. Later the view closes and the parent is notified through
 * LocalBroadCastReceiver. Cross markers registered by _addCross are destroyed with the target.
 */
using UnityEngine;

using System.Collections.Generic;

public class Targetdestruction : MonoBehaviour 
{
	//--Reference--
	bool _gameObjectDestroyed = false;
	AudioSource _audio;
	public AudioClip[]  _clips;

	void Awake()
	{
		_audio = GetComponent<AudioSource> ();
	}

	List<GameObject> _personalCross = new List<GameObject> ();

	void Destruction()
	{

		transform.GetChild (transform.childCount - 1).gameObject.SetActive (true);
		Camera.main.rect = new Rect (new Vector2 (0, 0.5f), 
		 									 new Vector2 (1, 1));
		Time.timeScale = 0.3f;
		_audio.PlayOneShot (_clips [0]);
		// Every child but the last three becomes debris: with 6 children, 0 to 2 fly apart and are
		// destroyed after 1 s.
		for (int i = 0; i < transform.childCount-3; i++) 
		{
	
			transform.GetChild (i).gameObject.AddComponent<Rigidbody>();
			Rigidbody _tempRigidbody = transform.GetChild(i).gameObject.GetComponent<Rigidbody>();

			//--Defining_Behaviour--
			_tempRigidbody.useGravity = true;
			_tempRigidbody.AddExplosionForce(Random.Range(5,15),_tempRigidbody.gameObject.transform.position,20,Random.Range(2,4),ForceMode.Impulse);
			Destroy(_tempRigidbody.gameObject,1);
		}



		transform.GetChild (transform.childCount - 3).transform.GetChild (0).GetComponent<ParticleSystem> ().Play (true);
		transform.GetChild (transform.childCount - 2).transform.GetChild (0).GetComponent<ParticleSystem> ().Play (true);
		// The first of the last three children is darkened and keeps its particles.
		transform.GetChild (transform.childCount - 3).GetComponent<MeshRenderer>().material.color = Color.black;

		// Invoke runs on scaled time, so at 0.3 the first second lasts about 3.3 real seconds, and
		// the view closes about 2 real seconds after that.
		Invoke ("RestoreTimeScale", 1);
		Invoke ("d_ActiveCamera", 3);
	}

	void RestoreTimeScale()
	{
		Time.timeScale = 1;
	}

	void d_ActiveCamera()
	{
		transform.GetChild (transform.childCount - 1).gameObject.SetActive (false);
		// The main camera is already off when a result came first.
		if (Camera.main != null)
			Camera.main.rect = new Rect (new Vector2 (0, 0), 
			                             				new Vector2 (1, 1));
		transform.parent.BroadcastMessage ("LocalBroadCastReceiver");
	}

	public void OnCollisionEnter(Collision other)
	{
		// The name is matched by substring, so any object whose name contains "Missile" counts as
		// a hit. A target breaks apart only once.
		if (other.gameObject.name.Contains ("Missile") && !_gameObjectDestroyed) 
		{
			_gameObjectDestroyed = true;
			Destruction ();
			Destroy(other.gameObject);
			Destroy_Object_from_list();
		}

	}

	void Destroy_Object_from_list()
	{
		if (_gameObjectDestroyed) 
		{
			// Tells the multi-targeting system to drop this target.
			GameObject.Find ("Enemy Multi-Targeting System").BroadcastMessage("_removeMissile",gameObject);
		}
		_removePersonalCross();
	}

	public void _addCross(GameObject _cross)
	{
		_personalCross.Add (_cross);
	}

	void _removePersonalCross()
	{
		for (int i = 0; i < _personalCross.Count; i++) 
		{
			Destroy(_personalCross[i].gameObject);
		}

		// Cleared after destroying, so a later call finds no stale entries.
		_personalCross.Clear ();
	}

}	
