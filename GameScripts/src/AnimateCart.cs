/*
 * Animates one card of a memory game. A click starts a flip that turns the back away, shows the
 * face sprite and enlarges the card, and a later state change turns it back and shrinks it again.
 * Kart_Action carries the state between frames: 0 is idle and clickable, 1 is flipping open, 2 is
 * face up, and 3 is flipping back. On the click, the card registers its face transform and itself
 * with the KartStol on its root. KartStol compares the two registered cards and sets Kart_Action
 * to 3 when they do not match.
 */
using UnityEngine;

public class AnimateCart : MonoBehaviour {

    public int Kart_Action;
    public float time_rotate = 0.001f;
    public AudioClip[] EF_SOUND;
    /// <summary>
    /// The three children are looked up by name in Awake, so a card prefab without a "shadow",
    /// "acter" or "back" child fails there.
    /// </summary>
    private Transform shadow;
    private Transform user;
    private Transform back;

    private SpriteRenderer _spr_user;
    private SpriteRenderer _spr_back;
    private SpriteRenderer _spr_shadow;

    /// <summary>
    /// scale_arhiv keeps the scale the card had when it was clicked, so flipping back can return to
    /// it; scale_seed is the running scale that Update grows or shrinks each frame.
    /// </summary>
    private  Vector3 scale_arhiv;
    private  Vector3 scale_seed;

    private KartStol _ks;


    void Awake()
    {

        shadow = gameObject.transform.FindChild("shadow");
        user = gameObject.transform.FindChild("acter"); ;
        back = gameObject.transform.FindChild("back"); ;
        _spr_shadow= shadow.GetComponent<SpriteRenderer>();
        _spr_user = user.GetComponent<SpriteRenderer>();
        _spr_back = back.GetComponent<SpriteRenderer>();
        // The face starts hidden; Rotate_Karta reads sp1.enabled to tell whether the first
        // half-turn is still in progress.
        _spr_user.enabled = false;
    }
    void OnMouseOver()
    {
        // Holding the button is enough to start, so a card also reacts when the cursor is dragged
        // onto it with the button down; the Kart_Action check keeps a card that is already moving
        // from registering twice.
        if ((Input.GetMouseButton(0)) && (Kart_Action == 0))
        {
            Kart_Action = 1;
            // The click sound plays only on the frame the button goes down, not when a held button
            // is dragged onto the card.
            if (Input.GetMouseButtonDown(0))
                AudioSource.PlayClipAtPoint(EF_SOUND[0], transform.position);

            scale_seed = scale_arhiv = transform.localScale;
           _ks = transform.root.GetComponent<KartStol>();
           if (_ks)
           {
               // This card takes the slot at num_mouseover; KartStol compares slots 0 and 1 once
               // the count passes 1, then resets it to 0.
               _ks.trans_mouseover[_ks.num_mouseover] = user;
               _ks.main_trans_mouseover[_ks.num_mouseover] = transform; 
               _ks.num_mouseover++;

           }
        }
}
    /// <summary>
    /// Flips the card in two halves: t1 turns until its y quaternion reaches 0.6, then sp2 is shown
    /// and t2 turns back to y ≤ 0, where the state becomes key_action. A card sent back before sp1 was ever shown
    /// only turns t2 back.
    /// </summary>
    void Rotate_Karta(Transform t1, Transform t2, SpriteRenderer sp1, SpriteRenderer sp2, int key_action)
    {
        // A quaternion y of 0.6 is a turn of about 73.7 degrees about y, since y = sin(angle / 2).
        if (t1.rotation.y >= 0.6f || !sp1.enabled)
        {
            sp1.enabled = false;
            sp2.enabled = true;
            if (t2.rotation.y <= 0)
            {
                t2.rotation = new Quaternion(); ;
                Kart_Action = key_action;
                // Face up, the collider is turned off so the card can no longer be clicked; back
                // down, it is turned on again so OnMouseOver can start a new flip.
                if (key_action == 2)
                {
                    transform.GetComponent<BoxCollider2D>().enabled = false;
                }
                if (key_action == 0)
                {
                    transform.GetComponent<BoxCollider2D>().enabled = true;
                }
            }

        }
        if (sp1.enabled)
        {
            t1.Rotate(0.0f, time_rotate * Time.deltaTime, 0f);
            // The shadow narrows by 40 units of x scale per second while the first side turns and
            // widens while the second turns, clamped between 0 and 17; at 60 frames per second
            // that is about 0.67 per frame, so the full 17 takes about 0.43 s.
            shadow.transform.localScale -= new Vector3(40 * Time.deltaTime, 0, 0);
            if (shadow.transform.localScale.x < 0)
                shadow.transform.localScale = new Vector3(0, 17, 1);
        }
        if (sp2.enabled)
        {

            t2.Rotate(0.0f, -time_rotate * Time.deltaTime, 0f);
            shadow.transform.localScale += new Vector3(40 * Time.deltaTime, 0, 0);
            if (shadow.transform.localScale.x > 17)
                shadow.transform.localScale = new Vector3(17, 17, 1);
        }
   }
	void Update () { 

        switch(Kart_Action){
            case 1://переворачиваем
                Rotate_Karta(back, user, _spr_back, _spr_user,2);
                // The assignments inside the Vector3 also update scale_seed, so the growth builds
                // up from frame to frame; from a board scale of 0.5 the card reaches 1 in 0.5 s,
                // or sooner if the flip finishes first.
                transform.localScale = new Vector3(scale_seed.x += 1 * Time.deltaTime, scale_seed.y += 1 * Time.deltaTime, 1f);
                if ((scale_seed.x>=1.0f)||(Kart_Action==2))
                    transform.localScale = scale_seed = new Vector3(1f, 1f, 1f);
                // A z of -2 puts the open card in front of the board's cards, which are created at
                // z -1.
                transform.position = new Vector3(transform.position.x, transform.position.y, -2);
            break;
            case 3://возвращаем обратно
                Rotate_Karta(user, back, _spr_user, _spr_back,0);
                transform.localScale = new Vector3(scale_seed.x -= 1 * Time.deltaTime, scale_seed.y -= 1 * Time.deltaTime, 1f);
                // Flipping back stops at the scale saved on the click; z -1 is restored only when
                // the state reaches 0.
                if ((scale_seed.x <= scale_arhiv.x) ||(Kart_Action==0))
                    transform.localScale = scale_seed = scale_arhiv;
                if (Kart_Action == 0)
                    transform.position = new Vector3(transform.position.x, transform.position.y, -1);
            break;
            case 4: //стоп
                BoxCollider2D bx = transform.GetComponent<BoxCollider2D>(); 
                bx.isTrigger = false;
                transform.position = new Vector3(transform.position.x, transform.position.y, -3);
            break;


        }
	}
}
