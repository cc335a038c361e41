/*
 * Controls an enemy that either walks a platform or, while its root is tagged PARACHUT, waits to
 * land. In FixedUpdate, raycasts below and ahead flip _ikHandle.flip at ledges and walls, and
 * NormalizeZombi turns flip into a move direction and attack-ray settings. A hit on the domAttack
 * mask stops the body and plays an attack animation, and CharacterController2D moves it with
 * damping and gravity. zombi_attack applies damage for the last detected hit, and
 * brosok_heah_creat spawns a thrown projectile. A parachute unit enables its colliders after a
 * random delay and, on touching ground or listed objects, detaches and becomes a walker.
 */
using UnityEngine;

public class sg_zombie : MonoBehaviour
{
    public float time_box_disable;
    public AudioClip pickupClip;
    public LayerMask bubleMask;

    public GameObject FX_ZOMBIDEAD;
    public GameObject FX_MONET;
    public GameObject FX_MONET2;
    public GameObject FX_BONUS;
    public GameObject FX_ZOMBIGOLOVA;
    public GameObject FX_EFFECT_BOB;
    public AudioClip[] SOUND;

    [HideInInspector]
    private Animator _animator;
    private Animator _animator_zombi;
    private CharacterController2D _controller;
    private Vector2 _velocity;
    private Vector2 _velocity2;
    private Puppet2D_GlobalControl _ikHandle;

    // movement config
    public float gravity = -80f;
    public float runSpeed = 20f;
    public float groundDamping = 20f; // how fast do we change direction? higher means faster
    public float inAirDamping = 5f;
    public float jumpHeight = 35f;
    public LayerMask platformMask = 0;
    public LayerMask playerMaskTerran = 0;
    public LayerMask domAttack = 0;

    public float healt = 100;

    /// <summary>
    /// Move direction: 1 (right) when flip is set, -1 (left) otherwise, and 0 while attacking; it
    /// also offsets the ledge probe by one unit.
    /// </summary>
    private float normalizedHorizontalSpeed;

    /// <summary>
    /// Ray_enemey is the x of the attack-ray direction and Ray_distance its length; NormalizeZombi
    /// sets both by tag and facing.
    /// </summary>
    private float Ray_enemey;
    private float Ray_distance;

    private sg_player_sneshok _player;

    /// <summary>
    /// The last attack raycast result, kept so zombi_attack can act on the target seen in
    /// FixedUpdate.
    /// </summary>
    private RaycastHit2D attack_zombi;
    private bool attack;
    /// <summary>
    /// While set, FixedUpdate freezes the animator and skips movement; it is cleared when no
    /// bubleMask collider lies within 1 unit below.
    /// </summary>
    public bool in_bubble;
    void Awake()
    {
        // _animator is the root's animator and is only set for parachute units, the only case in
        // which OnTriggerEnter2D plays it.
        if (this.transform.root.tag == "PARACHUT")
            _animator = this.transform.root.GetComponent<Animator>();
        _controller = GetComponent<CharacterController2D>();
        _ikHandle = GetComponent<Puppet2D_GlobalControl>();
        _animator_zombi = this.GetComponent<Animator>();
    }

    void Start()
    {
        // With two int arguments, Random.Range excludes the upper bound, so the delay is a whole 2
        // to 6 seconds.
        if (this.transform.root.tag == "PARACHUT")
            time_box_disable = Random.Range(2, 7);
    }
    void NormalizeZombi()
    {
        // Units tagged ZOMBI look for targets at close range, with a ray of length 1.5; the others
        // cast a ray of length 15.
        if (_ikHandle.flip)
        {
            normalizedHorizontalSpeed = 1;
            if (this.transform.tag == "ZOMBI")
            {
                Ray_enemey = 1;
                Ray_distance = 1.5f;
            }
            else
            {
                Ray_distance = 15;
                Ray_enemey = 10;
            }
        }
        else
        {
            if (this.transform.tag == "ZOMBI")
            {
                Ray_enemey = -1f;
                Ray_distance = 1.5f;
            }
            else
            {
                Ray_distance = 15;
                Ray_enemey = -10;

            }
            normalizedHorizontalSpeed = -1;
        }
    }
    void brosok_heah_creat()
    {

        // f = 1 puts the projectile one unit to the left, and f = -1 (when flipped) one unit to
        // the right, which is ahead in the move direction; it starts 1 unit up, at the shared
        // Global z.
        float f = 1; ;
        if (_ikHandle.flip)
            f = -1;
        GameObject Zom = (GameObject)Instantiate(FX_ZOMBIGOLOVA, new Vector3(gameObject.transform.position.x - f, gameObject.transform.position.y + 1, Global.global_z_coorodint), gameObject.transform.rotation);


        if (Global.sound_onoff)
        {

            AudioSource.PlayClipAtPoint(SOUND[0], transform.position);

        }

        if (Zom)
        {
            //уничтожаем объект с небольшой задержкой
            Zom.GetComponent<sg_sheshok>().direct = _ikHandle.flip;
            Destroy(Zom, 2f);
        }
    }
    void FixedUpdate()
    {

        // Only units whose root is not tagged PARACHUT walk; z is set on every step from tag and
        // facing: ZOMBI at -150 or -60, the others at -280 or -180.
        if (this.transform.root.tag != "PARACHUT")
        {
            if (this.transform.tag == "ZOMBI")
            {
                if (_ikHandle.flip)

                    this.gameObject.transform.position = new Vector3(gameObject.transform.position.x,
                                                                     gameObject.transform.position.y, -150);
                else
                    this.gameObject.transform.position = new Vector3(gameObject.transform.position.x,
                                                                    gameObject.transform.position.y, -60);
            }
            else
            {
                if (_ikHandle.flip)

                    this.gameObject.transform.position = new Vector3(gameObject.transform.position.x,
                                                                     gameObject.transform.position.y, -280);
                else
                    this.gameObject.transform.position = new Vector3(gameObject.transform.position.x,
                                                                     gameObject.transform.position.y, -180);

            }

            // A downward ray of length 1 decides the bubble state: with no bubleMask hit the unit
            // is released, and with a hit in_bubble keeps whatever value it had.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, new Vector2(0, -1), 1, bubleMask);
            if (!hit)
            {
                in_bubble = false;
                _animator_zombi.enabled = true; 
             
            }
            if (in_bubble)
            {
                _animator_zombi.enabled = false;
                return;
            }
            // A unit with healt below 1 stays in place, with no further movement or animation
            // changes.
            if (healt < 1)
                return;
            Vector3 p = transform.position;
            // p is one unit ahead while walking, or the body position while speed is 0; no terrain
            // within 1 unit below it means a ledge, so the unit turns.
            p.x += normalizedHorizontalSpeed;
            if (!Physics2D.Raycast(p, new Vector2(0, -1), 1, playerMaskTerran))
            {
                _ikHandle.flip = !_ikHandle.flip; ;
                NormalizeZombi();

            }
            else
                if ((normalizedHorizontalSpeed == 0) && (!attack)) NormalizeZombi();


            // A platformMask collider within 1 unit of p along -x also turns the unit.
            if (Physics2D.Raycast(p, new Vector2(-1, 0), 1, platformMask))
            {
                _ikHandle.flip = !_ikHandle.flip; ;
                NormalizeZombi();

            }


            // грузим CharacterController2D и задаём ему вектор ускорения
            _velocity = _controller.velocity;

            if (_controller.isGrounded)
            {
                // Resetting y on the ground stops gravity from building up between steps.
                _velocity.y = 0;
                // мы можем отслеживать только в этот момент, когда мы в земле
                NormalizeZombi();
            }



            Debug.DrawRay(transform.position, new Vector2(Ray_enemey, 0.5f), Color.green);
            // The assignment inside the if stores the hit; RaycastHit2D converts to true when it
            // struck a collider.
            if (attack_zombi = Physics2D.Raycast(transform.position, new Vector2(Ray_enemey, 0.5f), Ray_distance, domAttack))
            {
                if (this.transform.tag == "ZOMBI")
                    _animator_zombi.Play(Animator.StringToHash("Kidaet"));
                else
                    _animator_zombi.Play(Animator.StringToHash("Kidaet2"));
                attack = true;
                // Zero speed stops the body while attacking; the ledge check above restores it once
                // attack is false.
                normalizedHorizontalSpeed = 0;
            }
            else
            {
                _animator_zombi.Play(Animator.StringToHash("Hodit"));
                attack = false;
            }

            // Example: grounded, with groundDamping 20 and a step of 0.02 s, velocity x moves 40%
            // of the way to ±20, so from 0 it reaches 8 on the first step; inside FixedUpdate,
            // Time.deltaTime returns the fixed step.
            var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping;
            // how fast do we change direction?
            _velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
            _velocity.y += gravity * Time.deltaTime;

            _controller.move(_velocity * Time.deltaTime);


        }
        else
        {
            // Once the countdown passes 0, both colliders are enabled on every step after, so from
            // then on the unit registers triggers.
            time_box_disable -= 1 * Time.deltaTime;
            if (time_box_disable < 0)
            {
                gameObject.GetComponent<BoxCollider2D>().enabled = true;
                gameObject.GetComponent<CircleCollider2D>().enabled = true;
            }
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {




        }
        else if ((other.gameObject.tag == "ground") | (other.gameObject.tag == "PATTRIK") |
                 (other.gameObject.tag == "GARRI") |
                 (other.gameObject.tag == "PODARKI1") |
                 (other.gameObject.tag == "PODARKI2") |
                 (other.gameObject.tag == "PODARKI3") |
                 (other.gameObject.tag == "MONET") |
                 (other.gameObject.tag == "Player") && (this.transform.root.tag == "PARACHUT"))
        {
            // | binds tighter than &&, so the tag checks are ORed together before the PARACHUT
            // root test. On landing, a kinematic, non-rotating Rigidbody2D is added and the unit
            // is detached. After that, transform.root is the unit itself, so FixedUpdate takes the
            // walking branch unless the unit is itself tagged PARACHUT.
            _animator.Play(Animator.StringToHash("delparchut"));
            gameObject.AddComponent<Rigidbody2D>();
            gameObject.GetComponent<Animator>().enabled = true;
            gameObject.GetComponent<Rigidbody2D>().fixedAngle = true;
            gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
            gameObject.GetComponent<Rigidbody2D>().gravityScale = 300;
            this.gameObject.transform.parent = null;
        }
    }
    void zombi_attack()
    {

        // Player hits apply a snowball effect; Pattrik or Garry lose twice the base damage;
        // any other hit takes half from the home base, and a miss takes nothing.
        if ((attack_zombi) && (attack) && (attack_zombi.transform.tag == "Player"))
        {

            Instantiate(FX_EFFECT_BOB,
                  new Vector3(attack_zombi.transform.position.x,
                              attack_zombi.transform.position.y, -400), Quaternion.identity);

            sg_player_sneshok s = attack_zombi.transform.GetComponent<sg_player_sneshok>();

            s.set_sh_sneg(-0.3f, true, 2);

            if (Global.sound_onoff)
            {

                AudioSource.PlayClipAtPoint(SOUND[0], transform.position);

            }
        }
        else
            if ((attack_zombi) && (attack) && (attack_zombi.transform.tag == "PATTRIK"))
            {
                Pattrik p = attack_zombi.collider.gameObject.GetComponent<Pattrik>();
                // The "healt" child is rescaled as a bar: Pattrik's is 80 wide at 100 health, so
                // 50 health gives 40; Garry's below is 60 wide at full health.
                float healt = p.healt = p.healt - (Global.damage_zombie_attack * 2);
                Transform t = attack_zombi.collider.gameObject.transform.FindChild("healt");
                t.localScale = new Vector3(80 * healt * 0.01f, 5, 1);
            }
            else
            if ((attack_zombi) && (attack) && (attack_zombi.transform.tag == "GARRI"))
            {
                Garry p = attack_zombi.collider.gameObject.GetComponent<Garry>();
                float healt = p.healt = p.healt - (Global.damage_zombie_attack * 2);
                Transform t = attack_zombi.collider.gameObject.transform.FindChild("healt");
                t.localScale = new Vector3(60 * healt * 0.01f, 5, 1);
            }
            else if ((attack_zombi) && (attack))
                Global.healt_dom = Global.healt_dom - (Global.damage_zombie_attack/2);
    }
    void zombi_dead()
    {


    }
}
