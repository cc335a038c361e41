/*
 * Runs the game-over screen. Start plays SOUND[0] and fills three texts in the current language. A
 * click on the main or retry text sets end and starts the fade. Once the fade is almost opaque,
 * Update loads scene 0 or reloads the current level.
 */
using UnityEngine;

public class sg_defaut : MonoBehaviour {
	public AudioClip[]		    SOUND;
	public GameObject txtMain;
	public GameObject txtDefault;
	public GameObject txtPovtor;
	
	
	private int end;
	private GameObject pfade;

	// Use this for initialization
	void Start () {
	    // SOUND must have at least two clips, used here and on click.
	    if(Global.sound_onoff){
	        AudioSource.PlayClipAtPoint(SOUND[0],transform.position);
	    }		
		txtMain.GetComponent<CCText>().Text = Global.sg_main[Global.Select_Language];
		txtDefault.GetComponent<CCText>().Text = Global.sg_default[Global.Select_Language];
		txtPovtor.GetComponent<CCText>().Text = Global.sg_povtor[Global.Select_Language];
		pfade = GameObject.Find("fade");
		end = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(end>0){
			// The scene changes only after the fade alpha passes 0.95. Until then, input is
			// ignored.
			if(pfade.gameObject.GetComponent<SpriteRenderer>().color.a > 0.95f){
				if(end == 1){
					Application.LoadLevel (0);	
				}else if(end == 2){
					// Saved info is reloaded before the level scene opens.
					Global.load_info();
					Application.LoadLevel ("level"+Global.sh_id_level);
				}
			}
			return;
		}	
		
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);				
		if(hit){
			if(Input.GetMouseButtonDown(0)){
		        if(Global.sound_onoff){
	                AudioSource.PlayClipAtPoint(SOUND[1],transform.position);
	            }				
			    // Only the main or retry text sets end and plays the fade.
			    if(txtMain.transform == hit.transform ){  
				    end = 1;
				}else if(txtPovtor.transform == hit.transform){
					end = 2;
				}
			    if(end>0) pfade.gameObject.GetComponent<Animator>().Play(Animator.StringToHash("fade_off"));
			}			
		}

	}
}
