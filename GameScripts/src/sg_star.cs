/*
 * Makes a clickable star fly into the next free slot among three scene objects named "star",
 * "star2" and "star3". A click claims the slot given by Global.sh_num_star and raises that
 * counter. Update then moves and spins the star each frame; on arrival it shows the slot's sprite,
 * spawns Effect, plays a sound and destroys itself.
 */
using UnityEngine;

public class sg_star : MonoBehaviour {
	public GameObject Effect;	
	public AudioClip[] SOUND;
	public float Speed=500;
	int id_star=-1; 
	GameObject[] star=new GameObject[3];
	void Start() 
	{
		star[0]=GameObject.Find("star");
		star[1]=GameObject.Find("star2");
		star[2]=GameObject.Find("star3");
		
	}
	void OnMouseExit()
	{
		Global.block_animate=false;
	}
	void Update()
	{
		if (id_star>-1)
		{
			float step = Speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, star[id_star].transform.position, step);
			transform.Rotate(Vector3.down*step);
			Global.block_animate=true;
			// Exact equality works because MoveTowards returns the target itself once it is within
			// one step.
			if (transform.position==star[id_star].transform.position)
			{
                star[id_star].GetComponent<SpriteRenderer>().enabled = true;
				id_star=-1;
				//effect
				GameObject clone=(Instantiate(Effect, gameObject.transform.position, gameObject.transform.rotation) as GameObject);
				clone.transform.parent=transform.parent;
				Global.block_animate=false;
				if (Global.sound_onoff) 
				{
					 AudioSource.PlayClipAtPoint(SOUND[0],transform.position);
				}
				Destroy(gameObject);	
			}
		}
	}
	void OnMouseOver()
	{
		Global.block_animate=true;
		// The id_star check ignores clicks during flight, and the count check keeps the slot index
		// within the three slots.
		if (Input.GetMouseButtonDown(0) && id_star==-1 && Global.sh_num_star<star.Length)
		{
			transform.parent=star[Global.sh_num_star].transform.parent;
			id_star=Global.sh_num_star;
			Global.sh_num_star++;
			gameObject.GetComponent<SpriteRenderer>().color=new Color(1,1,1);
		}		
	}
}
