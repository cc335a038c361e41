/*
 * Keeps a random background track playing while music is enabled, picking a new random clip each
 * time playback stops, and stops it when music is off or the scene is named defaut or victory.
 */
using UnityEngine;

public class sg_music_load : MonoBehaviour {

	public AudioClip[] music;
	// Use this for initialization
	void Start () 
	{	
		GetComponent<AudioSource>().clip = music[Random.Range(0,music.Length)];
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!Global.music_onoff)
        {
          if (GetComponent<AudioSource>().isPlaying)
            {
          GetComponent<AudioSource>().Stop();
            }  
        }
        else
        {
            // The single | evaluates both comparisons, but the result for booleans is the same as
            // ||.
            if ((Application.loadedLevelName == "defaut")|(Application.loadedLevelName =="victory"))
            {
              GetComponent<AudioSource>().Stop();
            }
            else
            {
                if (GetComponent<AudioSource>().isPlaying == false)
                {
                    GetComponent<AudioSource>().clip = music[Random.Range(0, music.Length)];
                    GetComponent<AudioSource>().Play();
                }
            }
        }
	}
}
