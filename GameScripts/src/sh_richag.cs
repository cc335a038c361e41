/*
 * A lever trigger: the player touching it plays a sound and starts its animation. Richag_yes hands
 * the camera's follow target to objectAnimate, and Update restores the saved target once that
 * object's BoxCollider2D becomes a trigger.
 */
using UnityEngine;

public class sh_richag : MonoBehaviour {

	private GameObject  MainCamera;
    public GameObject objectAnimate;
    private Transform backPlayer;
    private bool start;


    public AudioClip[] SOUND;


    void Start() {


        MainCamera = GameObject.Find("MainCamera");
        
        start = false;


       
    }

    void Richag_yes()
    {
        // The previous target is saved first so Update can give it back.
        backPlayer = MainCamera.gameObject.GetComponent<camera>().player;
        MainCamera.gameObject.GetComponent<camera>().player = objectAnimate.transform; ;
        objectAnimate.GetComponent<Animator>().enabled = true;
        start = true;
        
    }
	void OnTriggerEnter2D(Collider2D other){
        if (other.gameObject.tag == "Player")
        {
            if ((Global.sound_onoff) && (SOUND[0].length > 0))
            {
                
                AudioSource.PlayClipAtPoint(SOUND[0], transform.position);

            }
            this.gameObject.GetComponent<Animator>().enabled = true;
            // Disabling the collider makes the lever fire only once.
            gameObject.GetComponent<BoxCollider2D>().enabled = false;

        }
		
	}
    void Update()
    {
        if ((start) && (objectAnimate))
            if (objectAnimate.GetComponent<BoxCollider2D>().isTrigger)
            {
                MainCamera.gameObject.GetComponent<camera>().player = backPlayer ;
                start = false;
            }


    }
}
