/*
 * Moves the camera toward the player each physics step, smoothed and clamped to bounds, and
 * carries the background, the optional menu and the fade overlay with it. On Android it also
 * rebuilds Global.androd_control every frame from touches: 0 up, 1 left, 2 right, 3 down, 4 fire.
 * Awake expects objects tagged Player, Backround and fade, and one tagged INTER when menu_on is
 * set.
 */
using UnityEngine;

public class camera : MonoBehaviour {
    public Vector2 maxXAndY;
    public Vector2 minXAndY;
    public bool menu_on;
	
	public float xMargin = 1f;
	public float yMargin = 1f;
	public float xSmooth = 8f;
	public float ySmooth = 8f;

	public Transform player;
	
	private Transform backround;
	private Transform menu;
	private Transform fade;

	Vector2 v2;
	
    void init_fade(float targetX,float targetY){
    	if(fade){			
            // The fade sits 10 units below the view centre at z -420.
            fade.position = new Vector3(targetX, targetY - 10f, -420f);
    	}
    }

    void  Awake (){	
        player = GameObject.FindWithTag("Player").transform;		
        backround = GameObject.FindWithTag("Backround").transform;				
		fade = GameObject.FindWithTag("fade").transform;
		if(menu_on){
        	menu = GameObject.FindWithTag("INTER").transform;
		}
		init_fade(transform.position.x,transform.position.y);
	}
	
	
	bool CheckXMargin (){
		return Mathf.Abs(transform.position.x - player.position.x) > xMargin;
	}
	
	
	bool CheckYMargin (){
		return Mathf.Abs(transform.position.y - player.position.y) > yMargin;
	}
	
	
	void  FixedUpdate (){
		TrackPlayer();
	}
	
	void  TrackPlayer (){
		if(!player)
		    return;
		float targetX = transform.position.x;
		float targetY = transform.position.y;
		
		// Each step covers the fraction xSmooth·deltaTime of the gap. With 8 and a 0.02 s step
		// that is 0.16, so a 10-unit gap shrinks to 8.4.
		targetX = Mathf.Lerp(transform.position.x, player.position.x, xSmooth * Time.deltaTime);
		targetY = Mathf.Lerp(transform.position.y, player.position.y, ySmooth * Time.deltaTime);
		
		// The clamp keeps the view inside min/max. Each min must not exceed its max.
		targetX = Mathf.Clamp(targetX,minXAndY.x,maxXAndY.x);
		targetY = Mathf.Clamp(targetY,minXAndY.y,maxXAndY.y);		
		transform.position = new Vector3(targetX, targetY, transform.position.z);
		if(backround)
            backround.position = new Vector3(targetX, targetY, backround.position.z);
		if(menu_on){
            // The menu stays 7.5 left of and 4.5 above the view centre.
            menu.position = new Vector3(targetX - 7.5f, targetY + 4.5f, -400);
		}
		init_fade(targetX,targetY);
	}
	void down_control(int id,GameObject go){
		SpriteRenderer _render = go.GetComponent<SpriteRenderer>();
		Global.androd_control[id] = true;
		Global.androd_control_object[id] = go;
		// A pressed button is tinted yellow and keeps 0.8 alpha.
		_render.color = new Color(1f,1f,0.5f,0.8f);		
	}
	
	void up_control(int id){
		GameObject _go;
		SpriteRenderer _render;
		_go = Global.androd_control_object[id];
		Global.androd_control[id] = false;
		// The slot holds the last pressed object. A slot never pressed has none, so the tint reset
		// is skipped.
		if(!_go) return;
		_render = _go.GetComponent<SpriteRenderer>();
		_render.color = new Color(1f,1f,1f,0.8f);		
	}
	
	void  Update (){
		if(Application.platform != RuntimePlatform.Android)
		    return;
		// All flags clear first. A button counts as held only if some touch lands on it this
		// frame.
		for(int ii = 0 ;ii< Global.androd_control.Length;ii++){
			up_control(ii);
		}
        for(int i = 0 ;i < Input.touchCount; i++){
		    if(Input.touchCount>0){
		        // A zero-length raycast returns the 2D collider under the touch point.
		        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position), Vector2.zero);
		        if (hit) {
					if(hit.transform.gameObject.name == "control_left" ){
						down_control(1,hit.transform.gameObject);
					}
					if(hit.transform.gameObject.name == "control_right" ){
						down_control(2,hit.transform.gameObject);
					}
					if(hit.transform.gameObject.name == "control_up" ){
						down_control(0,hit.transform.gameObject);
					}
					if(hit.transform.gameObject.name == "control_down" ){
						down_control(3,hit.transform.gameObject);
					}		
					if(hit.transform.gameObject.name == "control_fire" ){
						down_control(4,hit.transform.gameObject);
					}					
				}
			}
		}
	}
}
