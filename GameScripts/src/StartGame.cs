/*
 * Handles clicks on menu objects, chosen by object name: logo, sound toggle and two scene-loading
 * arrows. The onMouse flag makes each press act once.
 */
using UnityEngine;

public class StartGame : MonoBehaviour {
protected bool onMouse;
    public Texture2D soundoff;
    public Texture2D soundon;
    private GUITexture _guiTex;
	void OnMouseOver () {
	
		if(Input.GetMouseButton(0)){			
			
			// The action runs only on the first held frame. onMouse clears on release or when the
			// pointer leaves, which prevents repeated toggles or loads.
			if(!onMouse){
				if(gameObject.name == "Logo" ) 			{
					Application.ExternalEval (Global.str_send2);
				}else if(gameObject.name == "SoundOnOff"){
			        _guiTex = GetComponent<GUITexture>();
					if(Global.sound_onoff){
			            Global.sound_onoff = false;
			            // Turning sound off shows the soundon texture, and turning it on shows
			            // soundoff.
			            _guiTex.texture = soundon;
					}else{
					  	Global.sound_onoff = true;
   			            _guiTex.texture = soundoff;
					}
				}else if(gameObject.name == "Strelka"){									
					Application.LoadLevel ("1");
				}else if(gameObject.name == "StrelkaEnd"){
					Application.LoadLevel ("menu2");
				}
			}
			onMouse = true;			
		}else{
			onMouse = false;			
		}		
	}
	void  OnMouseExit (){
		onMouse = false;
	}

}
