/*
 * When a Player-tagged collider enters its trigger, a collectible turns off its collider,
 * animation and physics, moves under the parent of the sg_moneta_inter object and starts flying
 * toward it. Update moves and spins it each frame until it sits exactly on the target. It then
 * increments the global count, spawns Effect, shows the new count in the num_monet text and
 * destroys itself.
 */
using UnityEngine;

public class sg_moneta : MonoBehaviour
{
    public float Speed = 500f;
    public GameObject Effect;
    public GameObject FX_MONET;
    public AudioClip SOUND;

    private bool start;
    private GameObject moneta_inter, nMonetaInter;

    void Start()
    {
        moneta_inter = GameObject.Find("sg_moneta_inter");
        nMonetaInter = GameObject.Find("num_monet");
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.tag == "Player")
        {
            // Turning off the collider stops a second trigger from counting the same coin twice.
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Animator>().enabled = false;
            if (gameObject.GetComponent<Rigidbody2D>())
            {
                gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
            }

            transform.parent = moneta_inter.transform.parent;
            start = true;
            Instantiate(FX_MONET, other.transform.position, other.transform.rotation);

            if (Global.sound_onoff)
            {
                AudioSource.PlayClipAtPoint(SOUND, transform.position);
            }
        }
    }

    void Update()
    {
        if (start)
        {
            float step = Speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, moneta_inter.transform.position, step);
            transform.Rotate(Vector3.down*step);
            // MoveTowards lands exactly on the target once the remaining distance is within step,
            // so this equality test passes. For example, Speed 500 at 0.02 s per frame covers up
            // to 10 units.
            if (transform.position == moneta_inter.transform.position)
            {
                Global.num_monet++;
                GameObject Obj=(GameObject)Instantiate(Effect, gameObject.transform.position, gameObject.transform.rotation);
                Obj.transform.parent = transform.parent;
                CCText textComponent = nMonetaInter.GetComponent<CCText>();
                textComponent.Text = Global.num_monet.ToString();
                Destroy(gameObject);
            }
        }
    }
}
