/*
 * Handles ice objects touched by the player. Each trigger entry wears lifeIce down. "ice" breaks
 * with an effect and sound. "ice_sos" breaks silently, or else spawns fxEffect[1] and calls
 * set_sh_sneg on the player.
 */
using UnityEngine;

public class sg_item : MonoBehaviour {
	public GameObject[] fxEffect;
	public AudioClip[] SOUND;
	// Use this for initialization
	void Start () {
	
	}
	
	public float lifeIce = 0.05f;
	
	/// <summary>
	/// Other code can also call this public method to break ice with effect and sound.
	/// </summary>
	public void Dead_ice() {
        Instantiate(fxEffect[0], gameObject.transform.position, gameObject.transform.rotation);
	    if(Global.sound_onoff){
	        AudioSource.PlayClipAtPoint(SOUND[0],transform.position);
	    }	                                      
        Destroy(gameObject);
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(gameObject.tag == "ice" && other.gameObject.tag == "Player"){			
		    // The decrement runs once per entry, not per frame. At 30 fps each entry removes
		    // 0.033, so 0.05 drops to 0.017 and then to -0.017, and the ice breaks on the second
		    // entry.
		    lifeIce -= 1f * Time.deltaTime;
		    if(lifeIce < 0f) {
				Dead_ice();
		    }
		}
		
		if(gameObject.tag == "ice_sos" && other.gameObject.tag == "Player"){			
		    lifeIce -= 1f * Time.deltaTime;
		    if(lifeIce < 0f) {
                Instantiate(fxEffect[0], gameObject.transform.position, gameObject.transform.rotation);                                                
                Destroy(gameObject);
		    } else {
			    // The effect appears at the player's x,y at z -400. The player object must carry
			    // sg_player_sneshok.
			    Instantiate(fxEffect[1],new Vector3(other.gameObject.transform.position.x,other.gameObject.transform.position.y,-400) ,Quaternion.identity);                    
				sg_player_sneshok _ps = other.gameObject.GetComponent<sg_player_sneshok>();
                _ps.set_sh_sneg(-0.1f,false,2);				
		    }
		}
		
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
