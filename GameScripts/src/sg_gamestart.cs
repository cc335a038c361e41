/*
 * Shows the start button text in the current language and starts the fade when clicked. After the
 * fade, Update loads start_menu2. The Music and Social prefabs spawn only when no object tagged
 * music exists.
 */
using UnityEngine;

public class sg_gamestart : MonoBehaviour {

	int select; 
	int end;
	private GameObject pfade;
	public GameObject Music;
	public GameObject Social;
	
	
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<CCText>().Text = Global.start_game_no[Global.Select_Language];
		pfade = GameObject.Find("fade");
		end = 0;

		if(GameObject.FindWithTag("music")==null){
			Instantiate(Music, gameObject.transform.position, gameObject.transform.rotation);
			Instantiate(Social);
		}

	}
	
	void OnMouseOver () {
	
		if(Input.GetMouseButtonDown (0)){
			pfade.gameObject.GetComponent<Animator>().Play(Animator.StringToHash("fade_off"));
			end = 1;
		}
	}
	void Update(){
		// The text is refreshed only when the language differs from the last one shown. select
		// starts at 0, matching what Start already set for language 0.
		if(select != Global.Select_Language){
			gameObject.GetComponent<CCText>().Text = Global.start_game_no[Global.Select_Language];
			select = Global.Select_Language;
		}
		if(end == 1){
			// The scene loads once the fade alpha passes 0.95.
			if(pfade.gameObject.GetComponent<SpriteRenderer>().color.a > 0.95f){
				Application.LoadLevel ("start_menu2");
			}
		}
	}
}
