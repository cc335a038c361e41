/*
 * Drives a 2D player character. Each frame Update reads the keyboard, or the Global.androd_control
 * flags on Android, and steers a CharacterController2D with damped horizontal speed and gravity
 * while playing animator states for running, standing, jumping and the current weapon. Trigger
 * contacts change counters shared through Global (score, coins, sh_sneg, ammo, health values,
 * podarok flags) and refresh on-screen text and sprites that Awake finds by name. set_sh_sneg
 * keeps Global.sh_sneg within 0..1, scales a bar and the player by it, and can load another scene
 * when it would drop below zero. The firing methods share the one_vistrel flag, so each shot acts
 * once until brosok_not or brosok_end clears it.
 */
using UnityEngine;

public class sg_player_sneshok : MonoBehaviour {
    public bool bunny_start;
    public bool grib;
    public float grib_life;
    public int score;
    public GameObject brosok_burger;
    public GameObject brosok_burger2;
    public GameObject fire_roket;
    public GameObject FX_MONET;
    public GameObject FX_SNESHINKA;
    public GameObject FX_PISTOL;
    public GameObject FX_DROBOVIK;
    public GameObject FX_GUN;
    public GameObject FX_Bonus;
    public GameObject shadow;
    public AudioClip[] SOUND;
    public GameObject[] FX_EFFECT;
    [HideInInspector]
    float normalizedHorizontalSpeed = 0;
    Puppet2D_GlobalControl _ikHandle;
    CharacterController2D _controller;
    Animator _animator;
    RaycastHit2D _lastControllerColliderHit;
    public Vector3 _velocity;
    public float gravity = -30f;
    public float runSpeed = 4f;
    /// <summary>
    /// Awake copies the inspector value here, and Update rebuilds runSpeed from it every frame, so
    /// upgrade bonuses never accumulate. jumpHeight_back works the same way for jumpHeight.
    /// </summary>
    float runSpeed_back = 4f;
    public float groundDamping = 4f;
    /// <summary>
    /// Restored into groundDamping whenever the player enters any trigger not tagged "ice".
    /// </summary>
    float groundDamping_back = 4f;
    public float inAirDamping = 1f;
    public float jumpHeight = 3f;
    float jumpHeight_back = 3f;
    /// <summary>
    /// Layers probed by the short downward ray in Update; a hit there lets the player jump even
    /// when the controller is not grounded.
    /// </summary>
    public LayerMask playerMask = 0;
    /// <summary>
    /// Layers the pistol, drobovik and gun raycasts can hit.
    /// </summary>
    public LayerMask enemeyMask = 0;
    //----------------------------------------------------
    bool brosok;
    /// <summary>
    /// Set by a firing method on its first call and checked by every firing method, so a shot is
    /// fired only once per fire cycle; brosok_not, brosok_end and blocked brosok_start calls clear
    /// it.
    /// </summary>
    bool one_vistrel;
    GameObject sh_line;
    GameObject sh_num_monet;
    GameObject watch;
    GameObject sh_num_score;
    /// <summary>
    /// Slots 0..5 of podarok and epodarok line up with Global.sh_podarok indices 0..5.
    /// </summary>
    GameObject[] podarok = new GameObject[6];
    GameObject[] epodarok = new GameObject[6];
    /// <summary>
    /// Kept within 0..3 by show_num_bomb, and matches the number of visible bomb sprites.
    /// </summary>
    int num_bomb;
    private GameObject[] bomb = new GameObject[3];
    GameObject pfade;
    /// <summary>
    /// Becomes 1 once all six epodarok sprites are visible; Update then waits for the fade before
    /// loading the victory scene.
    /// </summary>
    int end;
    //---------------------------------------------------------------
	void OnEnable () {
		// Each lookup is checked because GameObject.Find returns null when no active object has
		// that name.
		if (sh_num_score) {
			sh_num_score.gameObject.GetComponent<CCText>().Text = Global.num_score.ToString();
		}
		if (sh_num_monet) {
			sh_num_monet.gameObject.GetComponent<CCText>().Text = Global.num_monet.ToString();
		}
		if (watch) {
			watch.gameObject.GetComponent<Animator>().Play(Animator.StringToHash("main_watch"));
		}
	}
	void Awake () {
		_animator =  GetComponent<Animator>();
		_controller = GetComponent<CharacterController2D>();
		// The handler added here returns without acting whether or not the hit normal points
		// straight up.
		_controller.onControllerCollidedEvent += onControllerCollider;
		_ikHandle = GetComponent<Puppet2D_GlobalControl>();
		//------------------------------------------
		sh_line = GameObject.Find("snow_line");
		sh_num_monet = GameObject.Find("num_monet");
		pfade = GameObject.Find("fade");
		end = 0;
		//------------------------------------------
		podarok[0] = GameObject.Find("podarok_1");
		podarok[1] = GameObject.Find("podarok_2");
		podarok[2] = GameObject.Find("podarok_3");
		podarok[3] = GameObject.Find("podarok_4");
		podarok[4] = GameObject.Find("podarok_5");
		podarok[5] = GameObject.Find("podarok_6");
		epodarok[0] = GameObject.Find("epodarok1");
		epodarok[1] = GameObject.Find("epodarok2");
		epodarok[2] = GameObject.Find("epodarok3");
		epodarok[3] = GameObject.Find("epodarok4");
		epodarok[4] = GameObject.Find("epodarok5");
		epodarok[5] = GameObject.Find("epodarok6");
		//---------------------------------------------
		bomb[0] = GameObject.Find("bomb_1");
		bomb[1] = GameObject.Find("bomb_2");
		bomb[2] = GameObject.Find("bomb_3");
		num_bomb = 0;		
		//---------------------------------------------
		Global.Player = gameObject;
		watch = GameObject.Find("time_menu");
		//-------------------------------------------
		sh_num_score = GameObject.Find("num_score");
		runSpeed_back = runSpeed;
		jumpHeight_back = jumpHeight;
		groundDamping_back = groundDamping;
		// Must come after sh_line is found, because set_sh_sneg rescales it. With param 0 the
		// player scale factor is 1 and no sound plays, so this call redraws the bar and caps
		// Global.sh_sneg at 1. A negative Global.sh_sneg would already trigger the "defaut" scene
		// load here.
		set_sh_sneg (0, false,0);
	}
	void bonus_up_effect(Collider2D other)
	{
		// The effect appears at the player, moved 4 up and to z -400, and is removed after 2
		// seconds.
		GameObject hitobj = (GameObject)Instantiate(FX_Bonus, 
			                        	gameObject.transform.position, 
			                      	gameObject.transform.rotation);
		if (hitobj)
		{
			hitobj.transform.Translate(0, 4, -400);
			
			Destroy(hitobj, 2);
		}		
		// Disabling the collider stops further trigger contacts. Negative gravity, drag and a
		// sideways push send the picked object flying off before it is destroyed 2 seconds later.
		// The object must carry both BoxCollider2D and Rigidbody2D.
		other.gameObject.GetComponent<BoxCollider2D>().enabled = false;
		other.gameObject.GetComponent<Rigidbody2D>().gravityScale = -20000;
		other.gameObject.GetComponent<Rigidbody2D>().drag = 1;
		other.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(9000, 0));
		Destroy(other.gameObject,2);
	}
	public void set_sh_sneg(float param, bool monet_yes, int sound_id)
	{
		// Losses shrink by 0.04 per level of Global.sh_shop_upg[1] but never fall below 0.001. For
		// example, -0.1 at level 2 gives -0.02, while at level 3 it gives +0.02 and is clamped to
		// -0.001.
		if (param < 0)
		{
			param +=  Global.sh_shop_upg[1]*0.04f;
			if (param > -0.001f)
			{
				param = -0.001f;
			}
		}
		// An empty meter is set to 0. With any sound_id other than 8 it loads "defaut" and stops
		// there. With 8, which brosok_creat passes, it continues with param 0, so nothing scales
		// or sounds.
		if (Global.sh_sneg + param < 0)
		{
			Global.sh_sneg = 0;
			param = 0;
			
			if (sound_id != 8)
			{
				Application.LoadLevel("defaut");
				return;
			}
			
		}
		Global.sh_sneg += param;
		// When the value reaches the cap, param is zeroed even for a partial gain. For example,
		// 0.95 + 0.1 stores 1 but leaves the player's size unchanged.
		if (Global.sh_sneg > 1)
		{
			Global.sh_sneg = 1;
			param = 0;
		}
		
		// The sound plays only for an actual loss; sound_id must be a valid index into SOUND.
		if (Global.sound_onoff && param < 0 && sound_id > 0)
		{
			Debug.Log("sound_id "+sound_id);
			AudioSource.PlayClipAtPoint(SOUND[sound_id], transform.position);
		}
		
		// The bar's y scale is 22 times the meter, so a full meter gives 22 and half gives 11.
		sh_line.transform.localScale = new Vector3(sh_line.transform.localScale.x, 22*Global.sh_sneg, sh_line.transform.localScale.z);
		
		// The change is multiplicative. Param -0.1 scales by 0.95 and +0.1 by 1.05, so a loss
		// followed by an equal gain ends at 0.9975, not the exact starting size.
		gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x*(1+param*0.5f),
		                                              gameObject.transform.localScale.y*(1+param*0.5f),
		                                              gameObject.transform.localScale.z);
		
		
		if (monet_yes)
		{
			// The integer Random.Range excludes its upper bound, so this yields 1 or 2, capped by
			// the coins held. Each dropped coin object gets an x force of -300..100 in steps of
			// 100 and a y force of 150, 300 or 450.
			int num_monet = Random.Range(1,3);
			if (num_monet > Global.num_monet)
			{
				num_monet = Global.num_monet;
			}
			Global.num_monet -= num_monet;
			CCText cctext = sh_num_monet.GetComponent<CCText>();
			cctext.Text = Global.num_monet.ToString();
			for(int i = 0; i < num_monet; i++)
			{
				GameObject hitobj = (GameObject)Instantiate(FX_EFFECT[3], 
				                                            new Vector3(gameObject.transform.position.x,gameObject.transform.position.y+2, -30), 
				                                            gameObject.transform.rotation);
				if (hitobj)
				{
					
					hitobj.transform.Translate(0, 1, 0);
					hitobj.GetComponent<Rigidbody2D>().AddForce(new Vector2(-400 + 100*Random.Range(1,6), 150*Random.Range (1,4)));
				}
			}
		}				
	}
	void show_num_bomb(int add_bomb)
	{
		num_bomb += add_bomb;
		// Clamped to 0..3, then the first num_bomb sprites are shown. For example, 2 shows bomb[0]
		// and bomb[1] and hides bomb[2].
		if (num_bomb > 3)
		{
			num_bomb = 3;
		}
		if (num_bomb < 0)
		{
			num_bomb = 0;
		}
		bomb[0].GetComponent<SpriteRenderer>().enabled = false;
		bomb[1].GetComponent<SpriteRenderer>().enabled = false;
		bomb[2].GetComponent<SpriteRenderer>().enabled = false;		
		if (num_bomb > 0)
		{
			bomb[0].GetComponent<SpriteRenderer>().enabled = true;		
		}
		if (num_bomb > 1)
		{
			bomb[1].GetComponent<SpriteRenderer>().enabled = true;		
		}
		if (num_bomb > 2)
		{
			bomb[2].GetComponent<SpriteRenderer>().enabled = true;		
		}
		
	}
	void creat_bonus_box(Collider2D other, GameObject Effect)
	{
		// The object spawns at the struck object's x and y with z -30, then rises 1.5 in its local
		// space. It gets the same random push as dropped coins, but only when it has a
		// Rigidbody2D.
		GameObject hitobj = (GameObject)Instantiate(Effect, 
		                                            new Vector3(other.transform.position.x,other.transform.position.y, -30), 
		                    	                    other.transform.rotation);
		if (hitobj)
		{
			
			hitobj.transform.Translate(0, 1.5f, 0);
			if (hitobj.GetComponent<Rigidbody2D>())
			{
				hitobj.GetComponent<Rigidbody2D>().AddForce(new Vector2(-400 + 100*Random.Range(1,6), 150*Random.Range (1,4)));
			}
		}		
	}

	public void sg_play_sound(int id)
	{
		if (Global.sound_onoff)
		{
		    AudioSource.PlayClipAtPoint(SOUND[id],transform.position);
		}
	}
     void OnTriggerEnter2D(Collider2D other)
	{
		// The damping is chosen on every trigger entry. After touching "ice", the low damping
		// stays until some other trigger is entered.
		if (other.gameObject.tag == "ice")
		{
			groundDamping = 0.1f;
		}
		else
		{
			groundDamping = groundDamping_back;
		}
		
	// At three bombs the pickup is left in the scene untouched.
	if (other.gameObject.tag == "bomb")
		{
			if (num_bomb < 3)
			{
				Instantiate(FX_EFFECT[0], 
				            gameObject.transform.position, 
				            gameObject.transform.rotation);
				Destroy(other.gameObject);
				show_num_bomb(1);
				if (Global.sound_onoff)
				{
				    AudioSource.PlayClipAtPoint(SOUND[5],transform.position);
				}
			}
		}
					
		// Zombie contact does not remove the zombie. It costs 0.1 meter before the upgrade
		// reduction, drops coins and plays SOUND[2].
		if (other.gameObject.tag == "ZOMBI"| other.gameObject.tag == "ZOMBIBLACK")
		{
			Instantiate(FX_EFFECT[4], 
			            gameObject.transform.position, 
			            gameObject.transform.rotation);
			set_sh_sneg(-0.1f, true, 2);				
		}
		if (other.gameObject.tag == "watch")
		{
			Instantiate(FX_EFFECT[0], 
			            gameObject.transform.position, 
			            gameObject.transform.rotation);
			Destroy(other.gameObject);
			Global.sh_time_num_minut ++;
			if (watch)
			{
				watch.gameObject.GetComponent<Animator>().Play(Animator.StringToHash("main_watch"));
			}
			
			
			Global.num_score += 100;
			if (sh_num_score)
			{
				sh_num_score.gameObject.GetComponent<CCText>().Text = Global.num_score.ToString();
			}
			
			
			if (Global.sound_onoff)
			{
			    AudioSource.PlayClipAtPoint(SOUND[5],transform.position);
			}
		}
		if (other.gameObject.tag == "sneshinka")
		{
			Instantiate(FX_EFFECT[0], 
			            gameObject.transform.position, 
			            gameObject.transform.rotation);
			Destroy(other.gameObject);
			
			set_sh_sneg(0.1f, false, 0);
			
			
			Global.num_score += 20;
			if (sh_num_score)
			{
				sh_num_score.gameObject.GetComponent<CCText>().Text = Global.num_score.ToString();
			}
			

			if (Global.sound_onoff)
			{
			  AudioSource.PlayClipAtPoint(SOUND[4],transform.position);
			}
		}
		// Boxes count only while airborne. Random.Range(0,10) gives 0..9, so there is a 30% chance
		// the box plays "udar" and survives, dropping FX_EFFECT[5] (30% of those), else
		// FX_EFFECT[6] (20% of the rest), else 1 or 2 coin objects. Otherwise the box breaks into
		// FX_EFFECT[2]. The surviving-box branch needs an Animator on the box.
		if (other.gameObject.tag == "Box" && !_controller.isGrounded)
		{
			if (Global.sound_onoff)
			{
			  AudioSource.PlayClipAtPoint(SOUND[3],transform.position);
			}
			
			
			Global.num_score += 10;
			if (sh_num_score)
			{
				sh_num_score.gameObject.GetComponent<CCText>().Text = Global.num_score.ToString();
			}
			
			
			if (Random.Range(0,10)<3)
			{
				Animator anim = other.gameObject.GetComponent<Animator>();
				anim.Play(Animator.StringToHash("udar"));
				
				
				if (Random.Range(0,10)<3)
				{
					creat_bonus_box(other, FX_EFFECT[5]);
				}
				else
					if (Random.Range(0,10)<2)
				{
					creat_bonus_box(other, FX_EFFECT[6]);
				}
				else
				{
				    int num = Random.Range(1,3);
					for (int i = 0; i < num; i++)
					{
						creat_bonus_box(other, FX_EFFECT[3]);
					}
				}
			}
			else
			{
				Instantiate(FX_EFFECT[2], 
				            other.transform.position, 
				            other.transform.rotation);
				Destroy(other.gameObject);
			}				
		}	
			if (other.gameObject.tag == "podarok")
			{
			// Pickups are allowed while the carried count does not exceed the
			// Global.sh_shop_upg[4] level. At level 0, the first pickup succeeds and the second is
			// refused.
			if (Global.sh_num_podarok > Global.sh_shop_upg[4])
			{
				return;
			}
			
			
			if (Global.sound_onoff)
			{
			 AudioSource.PlayClipAtPoint(SOUND[1],transform.position);
			}
			
			
			Global.num_score += 200;
			if (sh_num_score)
			{
				sh_num_score.gameObject.GetComponent<CCText>().Text = Global.num_score.ToString();
			}
			
			
			
			Instantiate(FX_EFFECT[1], 
			            gameObject.transform.position, 
			            gameObject.transform.rotation);
			Destroy(other.gameObject);
			// Unity defers Destroy until the end of the frame, so the name is still readable. A
			// name outside Podarok1..6 falls back to slot 0.
			int num_od = 0;
			if (other.gameObject.name == "Podarok1") {num_od = 0;}
			else			
			if (other.gameObject.name == "Podarok2") {num_od = 1;}
			else
			if (other.gameObject.name == "Podarok3") {num_od = 2;}
			else
			if (other.gameObject.name == "Podarok4") {num_od = 3;}
			else
			if (other.gameObject.name == "Podarok5") {num_od = 4;}
			else
			if (other.gameObject.name == "Podarok6") {num_od = 5;}
			
			// The matching slot sprite becomes opaque white. FX_EFFECT[7] is parented alongside it
			// so it moves with that slot's parent.
			SpriteRenderer spritemenu  = podarok[num_od].GetComponent<SpriteRenderer>();			
			spritemenu.color = new Color(1.0f,1.0f,1.0f, 1.0f); 
			

			GameObject hitobj = (GameObject)Instantiate(FX_EFFECT[7], 
			                                            podarok[num_od].transform.position, 
			                  	                        podarok[num_od].transform.rotation);
			hitobj.transform.parent = podarok[num_od].transform.parent;
			Global.sh_num_podarok ++;
			Global.sh_podarok[num_od] = true;
		}
			
		if (other.gameObject.tag == "elka")
		{
			int num_od = 0;
			// Every carried slot is handed over: its epodarok sprite appears, its flag clears, the
			// count drops and sound 7 plays once per slot. The loop then counts visible epodarok
			// sprites, and more than five means all six are shown.
			for(int i = 0; i < epodarok.Length; i++) 
			{
				if (Global.sh_podarok[i] && epodarok[i])
				{
					epodarok[i].GetComponent<SpriteRenderer>().enabled = true;
					Global.sh_podarok[i] = false;
					Global.sh_num_podarok --;
					sg_play_sound(7);
				}
				
				if (epodarok[i] && epodarok[i].GetComponent<SpriteRenderer>().enabled)
				{
					num_od ++;
				}
				
			}
			if (num_od > 5)
			{
				end = 1;
				pfade.gameObject.GetComponent<Animator>().Play(Animator.StringToHash("fade_off"));
			}
			
		}
		
		
		
		if (other.gameObject.tag == "PODARKI1")
		{
			bonus_up_effect(other);
			// Random.Range(0,4) yields 0..3. Case 0 falls to default and adds 5 coins; cases 1, 2
			// and 3 refill ammo, healt_dom and bob_healt.
			int num = Random.Range(0,4);
			switch (num)
			{
			default: {Global.num_monet+=5; break;}
			case 1:  {Global.weapon_num_ammo = 100;break;}
			case 2:  {Global.healt_dom = 100;break;}
			case 3:  {Global.bob_healt = 100;break;}
			}
			sg_play_sound(1);
		}
		if (other.gameObject.tag == "PODARKI2")
		{
			Global.healt_dom = 100;
			Global.bob_healt = 100;
			bonus_up_effect(other);			
			sg_play_sound(1);
		}
		if (other.gameObject.tag == "PODARKI3")
		{
			Global.weapon_num_ammo = 100;
			bonus_up_effect(other);			
			sg_play_sound(2);
		}		
	}
	void onControllerCollider( RaycastHit2D hit )
	{
		if( hit.normal.y == 1 )
			return;
		
	}
	void brosok_great()
	{
		// At one ammo or less the weapon is reset to 0, so the plain Brosok animation plays
		// instead of a gun. Weapon ids map as 1 pistol, 2 Drobovik, 3 Gun and 4 Bazu.
		if (Global.weapon_num_ammo <= 1)
		{
			Global.bob_weapon = 0;
		}
		switch (Global.bob_weapon)
		{
		default:  
		_animator.Play(Animator.StringToHash("Brosok"));
		break;
		case 1:
		_animator.Play(Animator.StringToHash("Shot Pistol"));
		break;
		case 3:
		_animator.Play(Animator.StringToHash("Shot Gun"));
		break;
		case 2:
		_animator.Play(Animator.StringToHash("Shot Drobovik"));
		break;
		case 4:
		_animator.Play(Animator.StringToHash("Shot Bazu"));
		break;
		}
		// While brosok is set, Stioyka does not replace the firing animation with the standing
		// one.
		brosok = true;
	}
	void brosok_not()
	{
		brosok = false;
		one_vistrel = false;
	}
	void brosok_start()
	{
		// Firing is blocked while animation is locked or pause_fire is positive. pause_fire counts
		// down once per blocked call, which happens at most once per frame from Stioyka and at
		// most once more from Jump.
		if (Global.block_animate  | Global.pause_fire > 0)
		{
			brosok = false;
			one_vistrel = false;
			
			if (Global.pause_fire > 0)
			{
				Global.pause_fire --;
			}
			return;
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
		// On Android, holding jump, left or right returns early and leaves brosok and one_vistrel
		// unchanged; flag 4 fires.
		if (Global.androd_control[0] | Global.androd_control[1] | Global.androd_control[2])
		{
			return;
		}
			
		if (Global.androd_control[4])
		{
			brosok_great();
		}
		else
		{
		  brosok_not();
		}
		return;
		}
		if(Input.GetMouseButton(0)|Input.GetKey(KeyCode.Space))
		{
			brosok_great();
		}		
		else
		{
			brosok_not();
		}

	}
	void Left_Right_Move(int dir, bool flip)
	{
		// dir is +1 for right and -1 for left, and flip is true when facing right. This path never
		// calls brosok_start, so firing does not start while moving sideways.
		normalizedHorizontalSpeed = dir;
   		_ikHandle.flip = flip; 
		if (_controller.isGrounded)
		{
   			_animator.Play(Animator.StringToHash("Beg"));
		}
	}
	void Stioyka()
	{
		normalizedHorizontalSpeed = 0;
			if (_controller.isGrounded && !brosok)
	         {
			_animator.Play(Animator.StringToHash("Sto1"));
		}
		brosok_start();
	}
	void Jump()
	{
		// From v² = 2gh. With jumpHeight 3 and gravity -30, v = sqrt(180), about 13.4 units per
		// second.
		_velocity.y = Mathf.Sqrt( 2f * jumpHeight * -gravity );
		_animator.Play(Animator.StringToHash("Skok"));
		if (shadow)
		{
			// The shadow stays hidden until Update sees the controller grounded again.
			shadow.GetComponent<SpriteRenderer>().enabled = false;
		}
		brosok_start();
	}
	// Update is called once per frame
	void Update()
	{
		// goLayer records whether the short downward ray found a playerMask object, which allows
		// jumping off such objects when the controller does not report grounded.
		bool goLayer = false;
		
		
		// Each upgrade level adds 0.5. For example, runSpeed 4 with Global.sh_shop_upg[2] at 2
		// gives 5.
		runSpeed = runSpeed_back + Global.sh_shop_upg[2]*0.5f;
		jumpHeight = jumpHeight_back + Global.sh_shop_upg[3]*0.5f;
		
		_velocity = _controller.velocity;
		
		
		
		//-----------------------------------
		
		Debug.DrawRay(transform.position, new Vector2(0.0f,-0.5f), Color.red);
		if (Physics2D.Raycast(transform.position, new Vector2(0.0f,-0.5f), 1.0f, playerMask)) {             
            goLayer = true;
        }
		
		
		
		if( _controller.isGrounded )
		{
			// Zeroing vertical velocity on the ground stops gravity from accumulating between
			// frames.
			_velocity.y = 0;
			if (shadow)
			{
				shadow.GetComponent<SpriteRenderer>().enabled = true;
			}
		}
		
		    if (Application.platform == RuntimePlatform.Android)
		    {
		        // Flag 2 moves right, 1 moves left and 0 jumps; right takes priority over left.
		        if (Global.androd_control[2])
		        {
			        Left_Right_Move( 1, true);
		        }
		        else
		        if (Global.androd_control[1])
		        {
			        Left_Right_Move(-1, false);
		        }
		        else
		        {
			        Stioyka();
		        }
		
		        if ((_controller.isGrounded || goLayer) && Global.androd_control[0])
		        {
			        Jump();
		        }
		    }
		 else
		{
		      if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
		      {
			  Left_Right_Move( 1, true);
		      }	
		      else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
		      {
			  Left_Right_Move(-1, false);
		      }
		      else
		      {
			   Stioyka();
		      }
		
		
		      // UpArrow triggers once per press, but W is checked while held, so holding W jumps
		      // again on each landing.
		      if ((_controller.isGrounded || goLayer) && (Input.GetKeyDown( KeyCode.UpArrow) || Input.GetKey(KeyCode.W))) 
		      {
			    Jump();
		      }
		}
		
		
		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		
		
		// The lerp closes a fraction of the speed gap each frame. With damping 4 and deltaTime
		// 0.02 that is 8%, but on ice (0.1) only 0.2%, which makes the player slide.
		_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed*runSpeed, Time.deltaTime * smoothedMovementFactor );
		_velocity.y += gravity * Time.deltaTime;

		_controller.move( _velocity * Time.deltaTime );	
		
		if (end > 0)
		{
			// The victory scene loads only after the fade animation started by the elka trigger
			// pushes the fade sprite's alpha past 0.95.
			if (pfade.gameObject.GetComponent<SpriteRenderer>().color.a > 0.95f)
			{
				Application.LoadLevel("victory");
			}
		}
		
	}
	/// <summary>
	/// The hit collider is expected to carry a sg_zombie component. The hit is also recorded in Global
	/// for the zombie health menu.
	/// </summary>
	void fire_effect_and_damage(RaycastHit2D rh, GameObject fx, float damage, int time_destroy)
	{
		// The effect spawns 4 above the hit object at z -400 and is removed after 2 seconds.
		GameObject hitobj = (GameObject)Instantiate(fx, 
			                    	new Vector3(rh.transform.position.x,rh.transform.position.y+4, -400), 
			                       	Quaternion.identity);
		if (hitobj)
		{
			Destroy(hitobj, 2);
		}
		sg_zombie zombi_obj = rh.collider.gameObject.GetComponent<sg_zombie>();
		// Damage is subtracted without a lower bound, and the remaining health is copied to
		// Global.
		zombi_obj.healt -= damage;
		
		Global.zombi_healt = zombi_obj.healt ;
		Global.zombi_attak = rh.collider.gameObject;
			if (Global.menu_zombi_attak)
			{
				Global.menu_zombi_attak.SetActive(true);
			}
			
	}
	void brosok_creat()
	{
		// Later calls do nothing until one_vistrel is cleared.
		if (one_vistrel)
			return;
		
		one_vistrel = true;
		GameObject hitobj = null;
		// Bombs are used first and cost no meter. Without bombs, a throw needs a positive meter.
		// The early return still leaves one_vistrel set, so no retry happens in the same cycle.
		if (num_bomb > 0)
		{
		hitobj = (GameObject)Instantiate(brosok_burger2, 
				                        new Vector3(gameObject.transform.position.x,gameObject.transform.position.y, Global.global_z_coorodint), 
			                            gameObject.transform.rotation);
		show_num_bomb(-1);
		}
		else if (Global.sh_sneg <= 0)
		{
			return;
		}
		else
		{
		  hitobj = (GameObject)Instantiate(brosok_burger, 
				                        new Vector3(gameObject.transform.position.x,gameObject.transform.position.y, Global.global_z_coorodint), 
			                            gameObject.transform.rotation);
		      // Passing sound_id 8 keeps an emptied meter from loading the "defaut" scene.
		      set_sh_sneg(-0.02f,false, 8);	
			
		}
		if (hitobj)
		{
			
			// The throw origin rises with the player's y scale, so a shrunken player throws from
			// lower. The thrown object must carry sg_sheshok and lasts 1 second.
			hitobj.transform.Translate(0, 4*gameObject.transform.localScale.y, 0);
			hitobj.GetComponent<sg_sheshok>().direct = _ikHandle.flip;
			Destroy(hitobj, 1);
		}
	}
	void fire_pistol()
	{
	if (one_vistrel)
		return;
		
		sg_play_sound(4);
		
		// Costs 2 ammo per shot.
		Global.weapon_num_ammo -= 2;
		
		one_vistrel = true;
		// The ray aims at (±80, 4), a shallow upward slope toward the facing side, and reaches 80
		// units.
		float direction = -80;
		if (_ikHandle.flip)
		{
			direction = 80;
		}

		Debug.DrawRay(transform.position, new Vector2(direction, 4));
		
     	RaycastHit2D hit = Physics2D.Raycast(transform.position, new Vector2(direction, 4), 80, enemeyMask);
		
		if (hit)
		{
			fire_effect_and_damage(hit, FX_PISTOL, Global.damage_pistol, 2);
		}
	}
	void fire_drobovik()
	{
	if (one_vistrel)
		return;
		
		sg_play_sound(5);
		
		Global.weapon_num_ammo -= 5;
		
		one_vistrel = true;
		float direction = -80;
		if (_ikHandle.flip)
		{
			direction = 80;
		}

		// The damage tier depends on distance: a hit within 20 deals 4×, within 50 deals 2×, and
		// only beyond that do the three wider rays each deal a third. With damage_drobov 30 that
		// gives 120, 60 or up to three hits of 10.
		RaycastHit2D hit = Physics2D.Raycast(transform.position, new Vector2(direction, 4), 20, enemeyMask);
		
		if (hit)
		{
			fire_effect_and_damage(hit, FX_DROBOVIK, Global.damage_drobov*4, 2);
			return;
		}
		hit = Physics2D.Raycast(transform.position, new Vector2(direction, 4), 50, enemeyMask);
		
		if (hit)
		{
			fire_effect_and_damage(hit, FX_DROBOVIK, Global.damage_drobov*2, 2);
			return;
		}
     	hit = Physics2D.Raycast(transform.position, new Vector2(direction, 4), 80, enemeyMask);
		
		if (hit)
		{
			fire_effect_and_damage(hit, FX_PISTOL, Global.damage_drobov/3, 2);
		}
		
		
		// The upward (17) and downward (-15) rays are checked even when the level ray missed, so
		// one shot can hit up to three targets.
		hit = Physics2D.Raycast(transform.position, new Vector2(direction, 17), 80, enemeyMask);
		
		if (hit)
		{
			fire_effect_and_damage(hit, FX_PISTOL, Global.damage_drobov/3, 2);
		}
		
		
		
		hit = Physics2D.Raycast(transform.position, new Vector2(direction, -15), 80, enemeyMask);
		
		if (hit)
		{
			fire_effect_and_damage(hit, FX_PISTOL, Global.damage_drobov/3, 2);
		}
	}
	void fire_gun()
	{
	if (one_vistrel)
		return;
		
		// Costs 3 ammo; a single 80-unit ray at the same slope as the pistol.
		Global.weapon_num_ammo -= 3;
		
		sg_play_sound(4);
		
		one_vistrel = true;
		float direction = -80;
		if (_ikHandle.flip)
		{
			direction = 80;
		}

		RaycastHit2D hit = Physics2D.Raycast(transform.position, new Vector2(direction, 4), 80, enemeyMask);
		
		if (hit)
		{
			fire_effect_and_damage(hit, FX_GUN, Global.damage_gun, 2);
			return;
		}
	}
	void fire_bazuka()
	{
	if (one_vistrel)
		return;
		
		
		sg_play_sound(5);
		
		Global.weapon_num_ammo -= 10;
		
		one_vistrel = true;
		// The rocket spawns 8 units ahead on the facing side and 3 up, then moves 4 more in local
		// y. It is mirrored when facing left and removed after 2 seconds.
		float dop = -8;
		if (_ikHandle.flip)
		{
			dop = 8;
		}
		GameObject hitobj = (GameObject)Instantiate(fire_roket, 
				                        new Vector3(gameObject.transform.position.x+dop,gameObject.transform.position.y+3, Global.global_z_coorodint), 
			                            gameObject.transform.rotation);
		if (!_ikHandle.flip)
		{
			hitobj.transform.localScale = new Vector3(-hitobj.transform.localScale.x, hitobj.transform.localScale.y, hitobj.transform.localScale.z);
		}
		if (hitobj)
		{
			
			hitobj.transform.Translate(0, 4, 0);
			hitobj.GetComponent<sg_sheshok>().direct = _ikHandle.flip;
			Destroy(hitobj, 2);
		}
	}
		
		

	
		
		void brosok_end()
	{
		// Clearing only one_vistrel leaves brosok set, so the next shot can fire while the firing
		// animation continues.
		one_vistrel = false;
	}
}
