/*
 * Collectible that, on touching an object tagged Player, adds 100 to Global.num_score, spawns the
 * FX and Sound prefabs where it stands and destroys itself.
 */
using UnityEngine;

public class Apple : MonoBehaviour
{
    private sg_player_sneshok _controller;
    public GameObject FX;
    public GameObject Sound;
    void OnTriggerEnter2D(Collider2D col)
    {
       

        if (col.gameObject.tag == "Player")
        {
            Global.num_score += 100;
            gameObject.transform.Translate(0, 0, -400);
            Instantiate(FX, gameObject.transform.position, gameObject.transform.rotation);
            Instantiate(Sound, gameObject.transform.position, gameObject.transform.rotation);
            Destroy(gameObject);

        }
        
    }
}
