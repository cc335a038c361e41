/*
 * Runs a memory-pairs board. init_cart deals kart_vsego face-down cards in a grid, picking faces
 * so that each sprite from a random window appears twice, and Update grows the new cards from zero
 * size before enabling their colliders. Clicked cards write themselves into trans_mouseover and
 * main_trans_mouseover and raise num_mouseover; once two are registered, Update compares their
 * face sprites. A match scores, throws both cards off and counts them as closed, and clearing the
 * board advances Global.violetta_livel and deals again. A mismatch sends both cards back by
 * setting their Kart_Action to 3.
 */
using UnityEngine;

public class KartStol : MonoBehaviour
{

    public GameObject karta;
    public Sprite[] sprite_karta;
    /// <summary>
    /// num_kart counts how many times each sprite index has been dealt on the current board, so it
    /// must reach at least index min_kart + max_kart - 1.
    /// </summary>
    public int[] num_kart;
    /// <summary>
    /// Slots 0 and 1 hold the face child ("acter") of the two picked cards; main_trans_mouseover
    /// holds the card roots at the same indexes.
    /// </summary>
    public Transform[] trans_mouseover;

    public Transform[] main_trans_mouseover;

    public GameObject FX_heart;
    public int num_mouseover;
    /// <summary>
    /// kart_vsego is the card count of the current level; kart_vsego_zakrit counts cards removed by
    /// matches and is reset when a board is cleared.
    /// </summary>
    private int kart_vsego;
    private int kart_vsego_zakrit;
    /// <summary>
    /// A board uses max_kart distinct sprites, starting at index min_kart.
    /// </summary>
    private int max_kart;
    private int min_kart;
    private GameObject[] cart_creat;
    public Violetta_Send _vsend;
    private GameObject lp_Fon;
    private GameObject lp_Star;
    private int fon_select;
    public Sprite[] sprite_fon;

    /// <summary>
    /// scale is the target size of the dealt cards and real_scale the size reached so far; Update
    /// grows real_scale up to scale, then zeroes scale to end the growth.
    /// </summary>
    private float scale = 1f;
    private float real_scale = 1f;
	
    void Start()
    {
        // Twice the sprite count is the most cards a board can hold, because each sprite is dealt
        // at most twice.
        cart_creat = new GameObject[sprite_karta.Length * 2];
        init_cart();
        GameObject o = GameObject.Find("SendVioletta");
        if (o)
            _vsend = o.GetComponent<Violetta_Send>();
        lp_Fon = GameObject.Find("violetta_fom_0");
        lp_Star = GameObject.Find("StarVse");
    }
    Sprite Get_cart()
    {


        // Up to 500 random picks look for a sprite dealt fewer than two times; Random.Range with
        // ints excludes sk, so the window is min_kart to sk - 1. If all picks fail, a scan from
        // min_kart takes the first free sprite, and sprite 0 is returned only when every sprite in
        // the window already has two.
        int cin = 500;
        int sk = min_kart+max_kart;
        int min = min_kart;
        while (cin > 0)
        {
            int pl = Random.Range(min, sk);
            if (num_kart[pl] < 2)
            {

                num_kart[pl] = num_kart[pl] + 1;
                return sprite_karta[pl];
            }
            cin--;
        }

         cin = min;
         while (cin < sk)
         {
             if (num_kart[cin] < 2)
             {

                 num_kart[cin] = num_kart[cin] + 1;
                 return sprite_karta[cin];
             }
             cin++;
         }   
        return sprite_karta[0];
    }
    void init_cart()
    {
        
        // Per-level layout: cols by rows cards, the first card at (startx, starty), gor and vet as
        // the column and row spacing, and scale as the final card size; in every case cols × rows
        // equals kart_vsego, so each grid cell gets one card.
        int cols = 0;
        int rows = 0;
        float startx = 0;
        float starty = 0;


        float gor = 50;
        float vet = 60;

        scale = 1f;
        // Zero lets the growth in Update start from nothing for the new board.
        real_scale = 0f;
        // The counts are cleared so the previous board's pairs do not block sprites on the new
        // one.
        for (int s = 0; s < num_kart.Length; s++)
        {
            num_kart[s] = 0; ;
        }

        // The default case covers level 0 and any value outside 1 to 9.
        switch (Global.violetta_livel)
        {
            default:   
                    cols = 3; rows = 2; kart_vsego = 6; 
            break;
            case 1:
                    cols = 4; rows = 2; startx -= 12; gor = 43;  kart_vsego = 8;  
            break;
            case 2:
                cols = 5; rows = 2; startx -= 18; gor =35; vet = 60; scale = 0.8f; kart_vsego = 10;     
            break;
            case 3:
                cols = 6; rows = 2; startx -= 23; gor = 30; vet = 60; scale = 0.7f; kart_vsego = 12;  
            break;
            case 4:
                cols = 7; rows = 2; startx -= 22; starty = 0; gor = 24; vet = 40; scale = 0.5f; kart_vsego = 14;    
            break;
            case 5:
                cols = 8; rows = 2; startx -= 27; starty = -10; gor = 22; vet = 38; scale = 0.5f; kart_vsego = 16;  
            break;
            case 6:
                cols = 6; rows = 3; startx -= 12; starty = 5; gor = 25; vet = 38; scale = 0.5f; kart_vsego = 18;
            break;
            case 7:
                cols = 5; rows = 4; startx -= 14; starty = 10; gor = 33; vet = 29; scale = 0.48f; kart_vsego = 20;
            break;
            case 8:
                cols = 6; rows = 4; startx -= 12; starty = 10; gor = 25; vet = 29; scale = 0.48f; kart_vsego = 24;
            break;
            case 9:
                cols = 7; rows = 4; startx -= 20; starty = 10; gor = 24; vet = 29; scale = 0.48f; kart_vsego = 28;
            break;
        }


        // Example: level 7 gives 5 × 4 = 20 cards and max_kart 10, so ten sprites each appear
        // twice.
        max_kart = kart_vsego / 2;

        // Random window start for the level's sprites; requires sprite_karta.Length ≥ max_kart,
        // and the last start, Length - max_kart, takes the last sprite in.
        min_kart = Random.Range(0, sprite_karta.Length -  max_kart + 1);
        

        int l = 0;
        for (int j=0;j<rows;j++)
            for (int i = 0; i < cols; i++)
            {
                 // Position example: level 2 puts the columns at x -18, 17, 52, 87 and 122 and the
                 // rows at y 0 and -60, all at z -1.
                 GameObject k = (GameObject)  Instantiate(karta,
                     new Vector3(startx + i * gor , starty + -j * vet, -1f), new Quaternion());
                 if (k)
                 {
                     k.transform.parent = gameObject.transform;
                    // Cards start at zero size; Update scales them all up together.
                    k.transform.localScale = new Vector3(0f,0f , 1f);
                    
                     // Each new board overwrites cart_creat from index 0, so Update only touches
                     // the cards of the current deal.
                     if (l < cart_creat.Length)
                     {
                         cart_creat[l] = k;
                         l++;
                     }

                     Transform k2 = k.transform.FindChild("acter");
                     if (k2)
                     {
                         SpriteRenderer s = k2.GetComponent<SpriteRenderer>();
                         if (s)
                         {
                             s.sprite = Get_cart();
                         }
                     } 
                }
            }
    }
    void Update()
    {
        // The growth phase runs while real_scale has not passed scale, and colliders stay off
        // during it so cards cannot be clicked mid-growth; with scale 0.7 and real_scale starting
        // at 0, it lasts about 0.7 s.
        if (real_scale <= scale)
        {
            real_scale += 1f * Time.deltaTime;
            if (real_scale > scale)
            {
                real_scale = scale;
                // Setting scale to 0 makes real_scale <= scale false from then on, so the phase
                // ends and the colliders are enabled once.
                scale = 0f;
                for (int i = 0; i < kart_vsego; i++)
                {
                    if (cart_creat[i])
                        cart_creat[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                }
            }
            else
            {
                for (int i = 0; i < kart_vsego; i++)
                {
                    if (cart_creat[i])
                    {
                        cart_creat[i].transform.localScale = new Vector3(real_scale, real_scale, 1f);
                        cart_creat[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                    }
                }

            }
        }


        // The check runs on the frame the second card is clicked, while that card is still
        // turning.
        if (num_mouseover > 1)
        {
            SpriteRenderer s1 = trans_mouseover[0].GetComponent<SpriteRenderer>();
            SpriteRenderer s2 = trans_mouseover[1].GetComponent<SpriteRenderer>();

            if (s1.sprite == s2.sprite)
            {
                // A pair scores 100 and shows a heart on each card for 2 s; the cards become
                // non-clickable physics bodies, are pushed down and apart, and are destroyed after
                // 2 s.
                Global.num_score += 100;
                num_mouseover = 0;
                GameObject ht =  (GameObject)  Instantiate(FX_heart,
                        new Vector3(main_trans_mouseover[0].position.x, 
                        main_trans_mouseover[0].position.y, -5f), new Quaternion());
                 Destroy(ht, 2);
                 ht = (GameObject)Instantiate(FX_heart,
                        new Vector3(main_trans_mouseover[1].position.x,
                        main_trans_mouseover[1].position.y, -5f), new Quaternion());
                 Destroy(ht, 2);
                 main_trans_mouseover[0].GetComponent<BoxCollider2D>().enabled = false;
                 main_trans_mouseover[1].GetComponent<BoxCollider2D>().enabled = false;
                 main_trans_mouseover[0].GetComponent<BoxCollider2D>().isTrigger = false;
                 main_trans_mouseover[1].GetComponent<BoxCollider2D>().isTrigger = false;
                main_trans_mouseover[0]. GetComponent<Rigidbody2D>().isKinematic = false; ;
                main_trans_mouseover[1].GetComponent<Rigidbody2D>().isKinematic = false ;
                main_trans_mouseover[0].GetComponent<Rigidbody2D>().AddForce(new Vector2(500,-500));
                main_trans_mouseover[1].GetComponent<Rigidbody2D>().AddForce(new Vector2(-500,-500));
                Destroy(main_trans_mouseover[0].gameObject,2);
                Destroy(main_trans_mouseover[1].gameObject,2);
                // Example: on level 0 with 6 cards, the third match brings kart_vsego_zakrit to 6
                // and clears the board.
                kart_vsego_zakrit += 2;
                if (kart_vsego <= kart_vsego_zakrit)
                {
                    kart_vsego_zakrit = 0;
                    Global.violetta_livel++;
                    // After level 9 the game wraps to level 0 and posts the score if Global.vk_id
                    // is set. It also swaps the background between sprite_fon[0] and [1] and moves
                    // the star object to z -1 or 1 with it.
                    if (Global.violetta_livel > 9)
                    {
						
						//posting to wall
						
						Global.violetta_livel = 0;
						if (!string.IsNullOrEmpty(Global.vk_id))
						{
							SocialManager.PostToWall(string.Format(Global.str_send1, Global.num_score));
						}
						
                        fon_select++;
                        // fon_select % 2 alternates 1, 0, 1 and so on, so sprite_fon needs at
                        // least two entries.
                        lp_Fon.GetComponent<SpriteRenderer>().sprite = sprite_fon[fon_select % 2];
                        if (fon_select % 2 == 0)
                            lp_Star.transform.position = new Vector3(lp_Star.transform.position.x, lp_Star.transform.position.y, -1);
                        else
                            lp_Star.transform.position = new Vector3(lp_Star.transform.position.x, lp_Star.transform.position.y, 1);

                    }
                    // The new board is dealt for the updated level, and _vsend gets the level
                    // counted from 1.
                    init_cart();
                    if (_vsend)
                        _vsend.Action_Send = Global.violetta_livel + 1;
                }
            }
            else
            {

                // A mismatch sets both cards to state 3 so each AnimateCart turns itself back;
                // clearing the count lets the next pair register from slot 0.
                main_trans_mouseover[0].GetComponent<AnimateCart>().Kart_Action = 3; ;
                main_trans_mouseover[1].GetComponent<AnimateCart>().Kart_Action = 3;
                num_mouseover = 0;
            }
        }
       

     }
   
}
