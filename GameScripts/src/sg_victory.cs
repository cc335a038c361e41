/*
 * Runs the victory screen. Start takes the collected star count, reveals the first star and copies
 * the remaining time and the score. Each frame, Update reveals further stars one at a time and
 * counts the remaining time into the shown score. When Next is clicked it starts a fade; once the
 * fade is nearly opaque it saves progress and loads scene 1. The saved values come from Global and
 * not from the animated counters.
 */
using UnityEngine;

public class sg_victory : MonoBehaviour {
	public GameObject[] starEffect;
	public GameObject[] star;
	public GameObject vTime;
	public GameObject vScore;
	public GameObject vNext;
	public GameObject vVictory;	
	public AudioClip[] SOUND;
	GameObject starE;
	GameObject pfade;
	int numStar;
	float numSec;
	float numMin;
	int numScore;
	int end=0;
void saveVictory()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first clear of a level always
        // stores its score and stars.
        int bestScore = PlayerPrefs.GetInt("scoreLevel" + Global.sh_id_level);
        int bestStar = PlayerPrefs.GetInt("starLevel" + Global.sh_id_level);
        // Time bonus is 600 per minute plus 10 per second: 2:15 left adds 1200+150 = 1350.
        Global.num_score += Global.sh_time_num_minut * 600 + Global.sh_time_num_sec * 10;
        if (bestScore < Global.num_score)
        {
            PlayerPrefs.SetInt("scoreLevel" + Global.sh_id_level, Global.num_score);
        }

        if (bestStar < Global.sh_num_star)
        {
            PlayerPrefs.SetInt("starLevel" + Global.sh_id_level, Global.sh_num_star);
        }
        PlayerPrefs.SetInt("actLevel" + Global.sh_id_level, 1);
        // Unlocks the following level only when one exists below sh_max_level.
        if (Global.sh_id_level + 1 < Global.sh_max_level)
        {
            PlayerPrefs.SetInt("actLevel" + (Global.sh_id_level + 1), 1);
        }
        // After this, Global.num_score holds the running all-levels total, not this level's score.
        Global.num_score += PlayerPrefs.GetInt("scoreAll", 0);
        PlayerPrefs.SetInt("scoreAll", Global.num_score);
        Global.star_send = true;
        PlayerPrefs.SetInt("monet", Global.num_monet);
        //save shop ugrades
        for (int i = 0; i < Global.sh_shop_upg.Length; i++)
        {
            PlayerPrefs.SetInt("sh_shop_upg" + i, Global.sh_shop_upg[i]);
        }

        PlayerPrefs.Save();
    }
    void creatStar(int id)
    {
        // numStar counts the stars still to reveal, so the reveals stop at the number collected.
        if (numStar < 1 | id >= star.Length)
        {
            return;
        }
        // Later stars wait until the previous starEffect[1] instance's sprite renderer is
        // disabled, which spaces the reveals apart.
        if (id > 0 && starE.GetComponent<SpriteRenderer>().enabled)
        {
            return;
        }
        // isTrigger serves as the "not yet revealed" flag; clearing it below means each star
        // spawns its effects only once.
        if (star[id].GetComponent<BoxCollider2D>().isTrigger)
        {
            GameObject clone = (Instantiate(starEffect[0], star[id].transform.position, star[id].transform.rotation) as GameObject);
            starE = (GameObject)Instantiate(starEffect[1], star[id].transform.position, star[id].transform.rotation);
            Transform starT = starE.transform;
            Transform root = star[id].transform.parent;
            clone.transform.parent = root;
            starT.parent = root;
            star[id].GetComponent<BoxCollider2D>().isTrigger = false;
            numStar--;

            if (Global.sound_onoff)
            {
                AudioSource.PlayClipAtPoint(SOUND[0], transform.position);
            }
        }
    }
	// Use this for initialization
	void Start () 
	{
		numStar=Global.sh_num_star;
		creatStar(0);
		numSec=Global.sh_time_num_sec;
		numMin=Global.sh_time_num_minut;
		numScore=Global.num_score;
		vNext.GetComponent<CCText>().Text=Global.sg_next[Global.Select_Language];
		vVictory.GetComponent<CCText>().Text=Global.sg_victory[Global.Select_Language];
		pfade=GameObject.Find("fade");
		end=0;
		if (Global.sound_onoff) 
        {
            AudioSource.PlayClipAtPoint(SOUND[2], transform.position);
		}
	}	
	// Update is called once per frame
	void Update () 
	{
		creatStar(1);
		creatStar(2);
		// Counts down one second per frame, adding 10 score each time.
		if (numSec>0) 
		{
			numScore+=10;
			numSec--;
		}
		if (numMin>0 && numSec<=0) 
		{
			// A minute is converted to 60 seconds, so it adds 600 score, matching the bonus used
			// in saveVictory.
			numSec=60;
			numMin--;
		}
		// No zero padding, so 1:05 shows as "1:5".
		vTime.GetComponent<CCText>().Text=string.Format("{0}:{1}",numMin,numSec);
		vScore.GetComponent<CCText>().Text=string.Format("{0}",numScore);
		if (end>0) 
		{
			// Saving waits until the fade is almost fully opaque.
			if (pfade.gameObject.GetComponent<SpriteRenderer>().color.a>0.95f)
            {
                //save
                saveVictory();
                //levelmenu
                Application.LoadLevel(1);
			}
		}
        else
        {
            Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A zero-direction raycast finds the collider under the cursor.
            RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero);
            if (hit.transform == vNext.transform && Input.GetMouseButtonDown(0))
            {
                pfade.gameObject.GetComponent<Animator>().Play(Animator.StringToHash("fade_off"));
                if (Global.sound_onoff)
                {
                    AudioSource.PlayClipAtPoint(SOUND[1], transform.position);
                }
                // Setting end stops click detection and hands control to the fade check above.
                end = 1;
            }
        }
	}
}
