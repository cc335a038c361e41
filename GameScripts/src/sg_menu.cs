/*
 * Runs an in-game pause menu with two panels: a five-button menu box and a yes/no confirmation
 * dialog, both found by name in Start. Each frame Update drives one panel, the dialog when it is
 * active and otherwise the menu. Each handler clears its highlights, casts a zero-length 2D ray at
 * the mouse's world position, animates the button under the cursor and acts on a left click. Exit
 * and restart open the dialog and store the choice in select_menu, which the dialog's yes button
 * reads to pick a scene to load.
 */
using UnityEngine;

public class sg_menu : MonoBehaviour
{
	
	/// <summary>
	/// Index 0 acts as yes and every other index as no, but only the first two get their highlight
	/// reset each frame.
	/// </summary>
	public GameObject[] dialog_button;
	/// <summary>
	/// Indices 0, 1 and 2 receive the yes, no and question texts, so at least three entries must be
	/// assigned.
	/// </summary>
	public GameObject[] dialog_txt;
	
	/// <summary>
	/// Only SOUND[0] is played, both when the menu is enabled and on every click.
	/// </summary>
	public AudioClip[] SOUND;
	
	private GameObject menu_box, dialog_box,player;
	/// <summary>
	/// Slot order matches the switch in menubox: 0 exit, 1 restart, 2 music toggle, 3 sound toggle,
	/// 4 back to game.
	/// </summary>
	private GameObject[] button=new GameObject[5];
	/// <summary>
	/// 0 means no pending choice, 1 means exit to start_menu and 2 means restart the current scene;
	/// set in menubox and read in dialogbox.
	/// </summary>
	private int select_menu;

    /// <summary>
    /// Reads button[2] and button[3], so it can only run after Start has stored them; it runs again
    /// after each toggle so the labels follow the global flags.
    /// </summary>
    void init_sound()
    {
        if (Global.music_onoff)
        {
            button[2].transform.FindChild("music_game_txt").gameObject.GetComponent<CCText>().Text = Global.music_game_txt_on[Global.Select_Language];
        }
        else
        {
            button[2].transform.FindChild("music_game_txt").gameObject.GetComponent<CCText>().Text = Global.music_game_txt_off[Global.Select_Language];
        }

        if (Global.sound_onoff)
        {
            button[3].transform.FindChild("sound_game_txt").gameObject.GetComponent<CCText>().Text = Global.sound_game_txt_on[Global.Select_Language];
        }
        else
        {
            button[3].transform.FindChild("sound_game_txt").gameObject.GetComponent<CCText>().Text = Global.sound_game_txt_off[Global.Select_Language];
        }

    }

    /// <summary>
    /// Runs on every activation of the menu object, including the first, so reopening the menu
    /// replays the sound.
    /// </summary>
    void OnEnable()
    {
        if (Global.sound_onoff)
        {
            AudioSource.PlayClipAtPoint(SOUND[0], this.transform.position);
        }
    }
    // Use this for initialization
	void Start ()
	{
        // Children are looked up by exact name, so a renamed child makes the lookup return null
        // and the following .gameObject access throws.
        dialog_box = this.transform.FindChild("dialog_box").gameObject;
        menu_box = this.transform.FindChild("menu_box").gameObject;

        menu_box.transform.FindChild("menu").gameObject.GetComponent<CCText>().Text = Global.sh_menu[Global.Select_Language];

		button[0]=menu_box.transform.FindChild("exit_but0").gameObject;	
        button[0].transform.FindChild("exit_game_txt").gameObject.GetComponent<CCText>().Text = Global.exit_game_txt[Global.Select_Language];

        button[1] = menu_box.transform.FindChild("zanovo_but1").gameObject;
        button[1].transform.FindChild("zanovo_game_txt").gameObject.GetComponent<CCText>().Text = Global.zanovo_game_txt[Global.Select_Language];
               
        //sound
        button[2]=menu_box.transform.FindChild("music_on_but2").gameObject;
        button[3]=menu_box.transform.FindChild("sound_on_but3").gameObject;

        // Placed after both toggle buttons are assigned, because init_sound reads them.
        init_sound();
  
        button[4]=menu_box.transform.FindChild("back_game_but4").gameObject;
        button[4].transform.FindChild("back_game_txt").gameObject.GetComponent<CCText>().Text = Global.back_game_txt[Global.Select_Language]; 

        select_menu = 0; 
    
    }

    /// <summary>
    /// Clearing every button first means that only the button hovered this frame animates, and the
    /// highlight drops as soon as the cursor leaves.
    /// </summary>
    void menubox()
    {
        for (int i = 0; i < button.Length; i++)
        {
            button[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            button[i].GetComponent<Animator>().enabled = false;
        }

        // A ray with zero direction only reports the collider that contains the cursor point,
        // which acts as a hover test.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit)
        {
            for (int i = 0; i < button.Length; i++)
            {
                if (hit.transform == button[i].transform)
                {
                    button[i].GetComponent<Animator>().enabled = true;

                    if (Input.GetMouseButtonDown(0))
                    {
                        if (Global.sound_onoff)
                        {
                            AudioSource.PlayClipAtPoint(SOUND[0], this.transform.position);
                        }
                        switch (i)
                        {

                            // Exit and restart do not act yet; they swap to the dialog and wait
                            // for yes or no.
                            case 0: { dialog_box.SetActive(true); menu_box.SetActive(false); select_menu = 1; } break;
                            case 1: { dialog_box.SetActive(true); menu_box.SetActive(false); select_menu = 2; } break;

                            case 2:
                                {
                                  Global.music_onoff = !Global.music_onoff;
                                  init_sound();
                                }break;
                            case 3:
                                {
                                  Global.sound_onoff = !Global.sound_onoff;
                                  init_sound();
                                }break;

                            case 4:
                                {
                                    // Hiding this object stops its Update, so the menu does
                                    // nothing more until something re-enables it, and OnEnable
                                    // then plays the sound again.
                                    this.gameObject.SetActive(false);
                                    if (Global.Player)
                                    {
                                        Global.Player.SetActive(true);
                                    }
                                    Global.pause_fire = 10;
                                } break;
                        }
                    }
                }
            }
        }
    }
  
    void dialogbox()
    {
        // The texts are reassigned every frame while the dialog is open, so a language change also
        // appears here.
        dialog_txt[2].gameObject.GetComponent<CCText>().Text = Global.dialog_txt[Global.Select_Language];
        dialog_txt[1].gameObject.GetComponent<CCText>().Text = Global.dialog_no[Global.Select_Language];
        dialog_txt[0].gameObject.GetComponent<CCText>().Text = Global.dialog_yes[Global.Select_Language];

        for (int i = 0; i < 2; i++)
        {
            dialog_button[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            dialog_button[i].GetComponent<Animator>().enabled = false;
        }
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit)
        {
            for (int i = 0; i < dialog_button.Length; i++)
            {
                if (hit.transform == dialog_button[i].transform)
                {
                    dialog_button[i].GetComponent<Animator>().enabled = true;

                    if (Input.GetMouseButtonDown(0))
                    {
                        if (Global.sound_onoff)
                        {
                            AudioSource.PlayClipAtPoint(SOUND[0], this.transform.position);
                        }
                        // With select_menu still 0, yes matches neither branch and the click only
                        // plays the sound.
                        if (i == 0)
                        {
                            if (select_menu == 1)
                            {
                                Application.LoadLevel("start_menu");
                                return;
                            }
                            if (select_menu == 2)
                            {
                                // Global.load_info runs before the current scene is reloaded by
                                // name.
                                Global.load_info();
                                Application.LoadLevel(Application.loadedLevelName);
                                return;
                            }
                            
                            
                        }
                        else
                        {
                            // Any button other than index 0 cancels and returns to the menu with
                            // select_menu left unchanged.
                            dialog_box.SetActive(false); menu_box.SetActive(true);
                            return;
                        }
                    }
                }
            }
        }
      
    }

	// Update is called once per frame
	void Update ()
    {

        // The dialog takes priority, and when neither panel is active no input is handled.
        if (dialog_box.activeSelf)
        {
            dialogbox();
        }
        else
        {
            if (menu_box.activeSelf)
            {
                menubox();
            }
        }
      
	}
}
