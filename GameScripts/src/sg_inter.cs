using UnityEngine;

public class sg_inter : MonoBehaviour {
	public Sprite[] sg_enemey;
	public GameObject[] healt;

	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
		// The bar is shown only while Global.sh_enemey is set.
		if(Global.sh_enemey){
			
			if(healt[0]){
				healt[0].SetActive(true);
				if(healt[1]){
					// healt is read as a percent: 100 gives x scale 5, 50 gives 2.5.
					float _scale = Global.sh_enemey.GetComponent<sg_zombie>().healt;
					                             
					healt[1].transform.localScale = new Vector3( 5f * (_scale * 0.01f),healt[1].transform.localScale.y,healt[1].transform.localScale.z);
					
					// Sprite 1 for the ZOMBI tag, sprite 0 for any other enemy.
					if(Global.sh_enemey.tag == "ZOMBI"){
					    healt[0].GetComponent<SpriteRenderer>().sprite = sg_enemey[1];
					}else{
						healt[0].GetComponent<SpriteRenderer>().sprite = sg_enemey[0];
					}
				}	
			}
		}else{
			if(healt[0]){
			    healt[0].SetActive(false);
			}
		}
	}
}
