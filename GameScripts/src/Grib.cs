/*
 * Pickup: when a Player-tagged collider enters its trigger, it sets the player's grib flag and
 * grib_life, spawns FX and Sound, then destroys itself.
 */
using UnityEngine;

public class Grib : MonoBehaviour {

	private sg_player_sneshok _controller;
	public GameObject FX;
	public GameObject Sound;
	private Vector3 deltaMovement = new Vector3(0, 0, 0);

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Player") 
		{
			_controller = col.gameObject.GetComponent<sg_player_sneshok>();
			_controller.grib = true;
			_controller.grib_life = 1f;
			// Shifts -400 along local z first, so both spawned objects take that position.
			gameObject.transform.Translate(0, 0, -400);
			Instantiate (FX, gameObject.transform.position, gameObject.transform.rotation);
			Instantiate (Sound, gameObject.transform.position, gameObject.transform.rotation);
			Destroy(gameObject);
		}
	}

	void Start () {
	
	}

	void Update () {
	
	}
}
