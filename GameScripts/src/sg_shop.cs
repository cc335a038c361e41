/*
 * Runs the in-game upgrade shop and its menu buttons. The same script sits on several objects, and
 * each one's gameObject.name picks its role. "INTER" toggles the shop panel, "but_menu_vhod"
 * toggles the game menu, and "exit_txt" closes the shop. The icons "icon_up_0" to "icon_up_4" show
 * hints and buy upgrade levels. Start fills localised labels and, only for the three named menu
 * objects, finds the player and menus in the scene; the icons rely on inspector references. Global
 * holds the shared state: block_animate while the cursor is over a control, the upgrade levels in
 * sh_shop_upg, and the coin count num_monet.
 */
using UnityEngine;

public class sg_shop : MonoBehaviour
{
	public GameObject menu_shop;
	public GameObject text_shop;
	public GameObject text_cost;
	public GameObject text_up;
	public GameObject EF_up;
	public GameObject text_maxup;
	public GameObject text_nomonet;
	public GameObject text_nummonet;
	public AudioClip[] SOUND;
	private GameObject player,menu_game, menu_n;
	public GameObject hint,hint_txt;
	/// <summary>
	/// Maps the object name to an upgrade index from 0 to 4. An unrecognised name falls back to 0,
	/// so such an object reads and buys upgrade 0.
	/// </summary>
	int get_id_upgrade()
	{
		if (gameObject.name=="icon_up_0")
		{
			return 0;
		}
		if (gameObject.name=="icon_up_1")
		{
			return 1;
		}
		if (gameObject.name=="icon_up_2")
		{
			return 2;
		}
		if (gameObject.name=="icon_up_3")
		{
			return 3;
		}
		if (gameObject.name=="icon_up_4")
		{
			return 4;
		}
		return 0; 
	}	
	void set_shop_upg()
	{
		if (!text_up)
		{
			return;
		}
		// Shows the current level of this icon's upgrade; objects without text_up skip this.
		text_up.GetComponent<CCText>().Text=(Global.sh_shop_upg[get_id_upgrade()]).ToString();
	}
	void Start()
    {
        if (text_shop)
        {
            text_shop.GetComponent<CCText>().Text = Global.str_sg_shop[Global.Select_Language];
        }
        if (text_cost)
        {
            text_cost.GetComponent<CCText>().Text = string.Format(Global.str_cost[Global.Select_Language], Global.sh_cost);
        }
        if (text_maxup)
        {
            text_maxup.GetComponent<CCText>().Text = Global.str_max[Global.Select_Language];
        }
        if (text_nomonet)
        {
            text_nomonet.GetComponent<CCText>().Text = Global.str_no_monet[Global.Select_Language];
        }
        // For these three objects, menu_shop is replaced by the "menu_up" child of "INTER",
        // overriding any inspector value.
        if (gameObject.name == "INTER" | gameObject.name == "but_menu_vhod" | gameObject.name == "exit_txt")
        {
            player = GameObject.FindGameObjectWithTag("Player");
            menu_game = GameObject.Find("INTER");
            menu_shop = menu_game.transform.FindChild("menu_up").gameObject;
            menu_n = menu_game.transform.FindChild("menu_game").gameObject;
            if (gameObject.name == "exit_txt")
            {
                gameObject.GetComponent<CCText>().Text = Global.sg_exit[Global.Select_Language];
            }
        }
        set_shop_upg();
    }
	void OnMouseExit()
    {
        // Hover lock is released only by the two menu buttons that found their menus in Start;
        // other objects leave block_animate as it is.
        if (menu_shop && gameObject.name == "INTER")
        {
            Global.block_animate = false;
        }
        if (menu_game && gameObject.name == "but_menu_vhod") 
	    {
            Global.block_animate = false;
	    }
        if (hint && hint.activeSelf) 
	    {			
		    hint.SetActive(false);
	    }
    }
	void OnMouseOver() 
    {
        if (gameObject.name == "exit_txt") 
	    {
		    if (Input.GetMouseButtonDown(0)) 
		    {
			    menu_shop.SetActive(false);
			    Global.Player.SetActive(true);
				Global.block_animate = false;
			    Global.pause_fire = 10;			    
		    }
	    }

        // Simply hovering this button sets block_animate, even without a click.
        if (gameObject.name == "but_menu_vhod" && menu_game) 
	    {
            Global.block_animate = true;
            if (menu_game && menu_n)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Opening the game menu also closes the shop and hides the player; closing it
                    // only hides the menu and shows the player again.
                    if (!menu_n.activeSelf)
                    {
                        menu_n.SetActive(true);
                        menu_shop.SetActive(false);
                        if (player)
                        {
                            player.SetActive(false);
                        }
                    }
                    else
                    {
                        menu_n.SetActive(false);
                        if (player)
                        {
                            player.SetActive(true);
                        }
                    }
                }
            }
	    }
	    else
	    {		    
            if (menu_shop && gameObject.name == "INTER")
            {
                // While the game menu is open, the shop button ignores both hover and clicks and
                // does not set block_animate.
                if (menu_n.activeSelf)
                {
                    return;
                }
                Global.block_animate = true;
                if (Input.GetMouseButtonDown(0)) 
		        {
			        if (!menu_shop.activeSelf) 
			        {
				        menu_shop.SetActive(true);
				        if (player) 
				        {
					        player.SetActive(false);
				        }
			        }
			        else 
			        {
				        menu_shop.SetActive(false);
				        if (player) 
				        {
					        player.SetActive(true);
				        }
			        }
		        }
            }
            else
            {
                // Reached by objects without a menu_shop reference, which are the upgrade icons;
                // "exit_txt" has menu_shop set and does nothing here.
                if (!menu_shop && gameObject)
                {
                    if (hint)
                    {                        
                        hint.SetActive(true);
                        if (hint_txt)
                        {
                            switch (get_id_upgrade())
			                {
                                // The default case also covers upgrade 0, so it shows the first
                                // hint text.
                                default:
                                    hint_txt.GetComponent<CCText>().Text = Global.sg_txt_up1[Global.Select_Language];
				                break;
                                case 1:
                                    hint_txt.GetComponent<CCText>().Text = Global.sg_txt_up2[Global.Select_Language];
				                break;                                  
                                case 2:
                                    hint_txt.GetComponent<CCText>().Text = Global.sg_txt_up3[Global.Select_Language];
				                break;                                
                                case 3:
                                    hint_txt.GetComponent<CCText>().Text = Global.sg_txt_up4[Global.Select_Language];
				                break;                                
                                case 4:
                                    hint_txt.GetComponent<CCText>().Text = Global.sg_txt_up5[Global.Select_Language];
				                break;                                
                            }
                        }
                    }
                    if (Input.GetMouseButtonDown(0))
                    {
                        // A purchase needs enough coins and a level below 5, so every upgrade tops
                        // out at level 5.
                        if (Global.num_monet >= Global.sh_cost &&
                            Global.sh_shop_upg[get_id_upgrade()] < 5)
                        {
                            gameObject.GetComponent<Animator>().Play(Animator.StringToHash("shop_item_bay"));
                            Global.sh_shop_upg[get_id_upgrade()]++;
                            Global.num_monet -= Global.sh_cost;
                            if (Global.sound_onoff) 
					        {	
						        AudioSource.PlayClipAtPoint(SOUND[0],transform.position);
					        }
                            // Refreshes the label after the increment so it shows the new level.
                            set_shop_upg();
							if (EF_up)
							{
								Instantiate(EF_up, gameObject.transform.position, gameObject.transform.rotation);
							}
                            if (text_nummonet)
                            {
                                text_nummonet.GetComponent<CCText>().Text = Global.num_monet.ToString();
                            }
                        }
                        else
                        {
                            // The no-money message takes precedence; the max-level message shows
                            // only when coins were sufficient, and > 4 is the same condition that
                            // failed above.
                            if (Global.num_monet < Global.sh_cost)
                            {
                                text_nomonet.GetComponent<Animator>().Play(Animator.StringToHash("not_money"));
                            }
                            else
                                if (Global.sh_shop_upg[get_id_upgrade()] > 4)
                                {
                                    text_maxup.GetComponent<Animator>().Play(Animator.StringToHash("not_money"));
                                }
                            // The item's no-buy animation plays on either failure.
                            gameObject.GetComponent<Animator>().Play(Animator.StringToHash("shop_item_no_bay"));
                        }
                    }  				
                }
            }
        }
    }
}
