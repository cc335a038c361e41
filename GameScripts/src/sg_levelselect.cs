/*
 * Runs the level select screen. Start reloads saved progress and always unlocks the first level.
 * It then sets each level button's sprite, stars and score, and places a spinning marker on the
 * last unlocked level. Update moves the marker onto a hovered unlocked level. A click starts the
 * fade and records Global.sh_id_level, and once the fade is almost opaque the level named "level"
 * plus that index loads.
 */
using UnityEngine;

public class sg_levelselect : MonoBehaviour {
    private GameObject star_active;
	public GameObject[] level;
	public Sprite[] imgStg;
	private GameObject pfade;
	private int end;
	public AudioClip[] SOUND;
	// Use this for initialization
	void Start () {
		int id = 0;
		end = 0;
		
		star_active = transform.FindChild("star_active").gameObject;
		pfade = GameObject.Find("fade");
		
		Global.load_info();

		// The first level stays selectable even with no saved progress.
		Global.myLevel[0].active = 1;		
		transform.FindChild("Select_level").gameObject.GetComponent<CCText>().Text = Global.sg_select_level[Global.Select_Language];
        // level must have at least as many entries as myLevel.
        for(int i =0 ; i < Global.myLevel.Length; i++){
        	if(Global.myLevel[i].active > 0){
				level[i].GetComponent<SpriteRenderer>().sprite = imgStg[1];
				GameObject _activ = level[i].transform.FindChild("Active").gameObject;						
			    if(_activ) {
					_activ.SetActive (true);				    
					// Stars are hidden from the top down. numStar 2 hides only star3, and 0 hides
					// all three.
					if(Global.myLevel[ i ].numStar <3){		            
						_activ.transform.FindChild("star3").gameObject.SetActive(false);
		            }
			        if(Global.myLevel[ i ].numStar<2){		            
			            _activ.transform.FindChild("star2").gameObject.SetActive(false);
			    	}
					if(Global.myLevel[ i ].numStar<1){      
						_activ.transform.FindChild("star1").gameObject.SetActive(false);
					}
					_activ.transform.FindChild("num_score").gameObject.GetComponent<CCText>().Text = Global.myLevel[ i ].numScore.ToString();
					// id ends at the highest unlocked index. With levels 0–2 unlocked the marker
					// starts on level 2.
					id = i;
				}
				
			}else{
				level[i].GetComponent<SpriteRenderer>().sprite = imgStg[0];
			    level[i].transform.FindChild("Active").gameObject.SetActive (false);				
			}
		}
		
		
		star_active.transform.position = new Vector3(level[id].transform.position.x,level[id].transform.position.y,star_active.transform.position.z);
	}
	

	// Update is called once per frame
	void Update () {
		// The marker spins 60 degrees per second.
		star_active.transform.Rotate (Vector3.back * Time.deltaTime * 60f);
		if(end>0){
			if(pfade.gameObject.GetComponent<SpriteRenderer>().color.a > 0.95f){
				Global.load_info();
				// Progress is reloaded before the chosen level loads.
				Application.LoadLevel ("level"+Global.sh_id_level);
			}
			return;
		}			
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);			
        if(hit && end == 0){
		    for(int i =0 ; i < Global.myLevel.Length; i++){
		        if(hit.transform == level[i].transform && Global.myLevel[i].active>0){
            	    star_active.transform.position = new Vector3(level[i].transform.position.x,level[i].transform.position.y,star_active.transform.position.z);
				    if(Input.GetMouseButtonDown(0)){
			            pfade.gameObject.GetComponent<Animator>().Play(Animator.StringToHash("fade_off"));
					    // i+2 is never below 2, so even level 0 gives a nonzero end.
					    end = i+2;
					    Global.sh_id_level = i;					    
                        if(Global.sound_onoff){
                            AudioSource.PlayClipAtPoint(SOUND[0],transform.position);
                        }						
                        // Returning here ends the scan once a level is chosen.
                        return;
				    }
				}
			}
		}
	}
}
