/*
 * Drives a thrown projectile that is pushed sideways on every physics step and reacts to whatever
 * trigger it enters, chosen by the other object's tag. Hitting an "ice" object is handled in
 * either mode. With zombi_golova set, the projectile is a zombie's attack and hurts the player,
 * the two allies or the house. Otherwise it damages zombies, and on a kill it adds score, spawns
 * one or two coins and removes the zombie after a second. Most hits also spawn an effect from
 * FX_effect and destroy the projectile.
 */
using UnityEngine;

public class sg_sheshok : MonoBehaviour
{
    public bool direct = false;
    public bool zombi_golova = false;
    public bool bomba = false;
    public AudioClip[] SOUND;
    public GameObject[] FX_effect;
    public float burger_speed = 300.0f;
    void OnTriggerEnter2D(Collider2D other)
    {
        //sheshok
        if (other.gameObject.tag == "ice")
        {
            sg_item b1 = other.gameObject.GetComponent<sg_item>();
            // lifeIce is forced negative before Dead_ice is called, so the ice is treated as used
            // up whatever its remaining life was.
            b1.lifeIce = -1.0f;
            b1.Dead_ice();
            Instantiate(FX_effect[2], other.gameObject.transform.position,
                        other.gameObject.transform.rotation);
            //destroy
            Destroy(this.gameObject);
        }

        if (zombi_golova==true)
        {
            if (other.gameObject.tag == "Player") //zombi sos
            {
                sg_player_sneshok s = other.gameObject.GetComponent<sg_player_sneshok>(); 
                s.set_sh_sneg(-0.3f,true,2);
                Instantiate(FX_effect[1], other.gameObject.transform.position, other.gameObject.transform.rotation);
                //destroy
                Destroy(this.gameObject);
            }

            if (other.gameObject.tag == "GARRI") //zombi sos
            {
                Garry b = other.gameObject.GetComponent<Garry>(); 
                // The compound assignment yields the health after damage, so hel_ is the new value
                // and not the old one.
                float hel_ = b.healt -=Global.damage_zombie_attack*3.0f;
                
                Transform healt_new = other.gameObject.transform.FindChild("healt");
                // The bar is 60 units wide at 100 health: at 50 health the width is 60*50*0.01 =
                // 30.
                healt_new.localScale = new Vector3(60.0f*hel_*0.01f, 5,1);
                //destroy
                Destroy(this.gameObject);
            }

            if (other.gameObject.tag == "PATTRIK") //zombi sos
            {
                Pattrik b = other.gameObject.GetComponent<Pattrik>(); 
                float hel_ = b.healt -=Global.damage_zombie_attack*3.0f;
                
                Transform healt_new = other.gameObject.transform.FindChild("healt");
                // Same scaling as the other ally but with an 80-unit full width: 100 health gives
                // 80, and 25 health gives 20.
                healt_new.localScale = new Vector3(80.0f*hel_*0.01f, 5,1);
                //destroy
                Destroy(this.gameObject);
            }	

            if (other.gameObject.tag == "DOMATTACK") //DOM HEALT
            {
                // The house loses only half of the zombie attack damage, while the allies above
                // lose three times that value.
                Global.healt_dom-=(Global.damage_zombie_attack*0.5f); 
                Destroy(this.gameObject);
            }

        }else
        {
            // The non-short-circuit | evaluates both tag comparisons; the result is the same as
            // ||.
            if (other.gameObject.tag == "ZOMBI" | 
                other.gameObject.tag == "ZOMBIBLACK") //zombi sos
            {
                // Records the zombie most recently hit in Global.sh_enemey, overwriting any
                // earlier one.
                Global.sh_enemey=other.gameObject;
                if (bomba==true)
                {
                    // A bomb deals a flat 101, so it kills any zombie with health below 102
                    // regardless of upgrades.
                    other.gameObject.GetComponent<sg_zombie>().healt -=(101.0f);
                }else
                {
                    // Normal damage grows with the first shop upgrade: sh_damage 10 at upgrade
                    // level 2 deals 10*(1+2) = 30.
                    other.gameObject.GetComponent<sg_zombie>().healt -=(Global.sh_damage*(1+Global.sh_shop_upg[0]));
                }
                //create hit
                Instantiate(FX_effect[2], other.gameObject.transform.position,
                            other.gameObject.transform.rotation);		
                //ZOMBI HEALT
                if (other.gameObject.GetComponent<sg_zombie>().healt<1)
                {
                    //kill zombi
                    if (Global.sound_onoff)
                    {
                        AudioSource.PlayClipAtPoint(SOUND[0],other.gameObject.transform.position);
                    }
                    other.gameObject.GetComponent<Animator>().Play(Animator.StringToHash("Bum"));
                    // Disabling the collider stops further projectiles from triggering on the
                    // dying zombie during the one-second delay before it is destroyed.
                    other.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    //USTANAVLIVAIUT COINS
                    Global.num_score+=100;
                    Instantiate(FX_effect[1], other.gameObject.transform.position, other.gameObject.transform.rotation);
                    //SOZDR COINS
                    for (int count=Random.Range(1, 3), i=0; i<count; i++)
                    {
                        GameObject coin=(Instantiate(FX_effect[0],
                        new Vector3(other.gameObject.transform.position.x, //X 
                        other.gameObject.transform.position.y, //Y
                        -30),//Z
                        this.gameObject.transform.rotation)) as GameObject;
                        if(coin) 
                        {
                            coin.transform.Translate(0, 1, 0);
                            // Horizontal force is -400+100*(1..5), giving -300 to 100, and
                            // vertical force is 200*(2 or 3), giving 400 or 600, so coins scatter
                            // upward.
                            coin.GetComponent<Rigidbody2D>().AddForce(new Vector2(-400+100*(Random.Range(1,6)),200*(Random.Range(2,4))));
                        }
                    }

                    Destroy(other.gameObject,1);
                }
                //destroy
                Destroy(this.gameObject);	
            }	
        }
    }

	void FixedUpdate()
    {	
        //direct
        if (direct==true){
            // Force is added on every physics step rather than setting a velocity, so the
            // projectile keeps speeding up unless drag limits it.
            GetComponent<Rigidbody2D>().AddForce(new Vector2(burger_speed,0)); 
        }
        else
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(-burger_speed,0)); 
        }	
    }
}
