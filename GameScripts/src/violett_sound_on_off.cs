/*
 * Clickable object: when named violetta_link, it runs Global.str_send2 as script in the hosting
 * web page through Application.ExternalEval; otherwise each click flips Global.sound_onoff and its
 * own animator.
 */
using UnityEngine;

public class violett_sound_on_off : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
    void OnMouseOver()
    {
        if (this.gameObject.name == "violetta_link")
        {
            if (Input.GetMouseButtonDown(0))
                Application.ExternalEval(Global.str_send2);
        }

        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The animator runs while sound is on and stops when it is switched off, so it
                // mirrors the new state.
                if (Global.sound_onoff)
                    transform.GetComponent<Animator>().enabled = false;
                else
                    transform.GetComponent<Animator>().enabled = true;


                Global.sound_onoff = !Global.sound_onoff;
            }
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
