/*
 * Shows text in the language saved in PlayerPrefs and lets hovered language buttons change it.
 * Each instance acts by its game object's name, and Global.Select_Language is the shared index
 * into Global's string arrays.
 */
using UnityEngine;

public class Localization : MonoBehaviour {
	
	private CCText ctext;
	
	void  Start (){
		ctext = gameObject.GetComponent<CCText>();
		_animator = GetComponent<Animator>();			
		// With no saved key the index defaults to 1, the same id the "en" button sets.
		Global.Select_Language = PlayerPrefs.GetInt("Language",1);				
		
		if(gameObject.name == "control"){		
			ctext.Text = Global.str_control[Global.Select_Language];
		}
		if(gameObject.name == "control_android"){		
			ctext.Text = Global.str_control_androind[Global.Select_Language];
		}
	}
	
	void set_language(int id){
		// Hovering alone only plays the animation. The language is stored and saved only while the
		// left button is held, and this repeats every hovered frame.
		if(Input.GetMouseButton(0)){
			Global.Select_Language = id;
			PlayerPrefs.SetInt("Language",id);				
			PlayerPrefs.Save();
		}		
		_animator.Play(Animator.StringToHash("lagune"));
	}
	void OnMouseOver (){		
		if(gameObject.name == "ru"){		
			set_language(0);
		}
		if(gameObject.name == "en"){		
			set_language(1);
		}
		if(gameObject.name == "de"){
			set_language(2);
		}		
	}
	
	void  Update (){
		// Both headings are rewritten every frame, so they follow a language change at once.
		if(gameObject.name == "выбор языка"){
			ctext.Text = Global.str_language_selection[Global.Select_Language];
		}
		if(gameObject.name == "выбор языка тень"){
			ctext.Text = Global.str_language_selection[Global.Select_Language];
		}
	}
	
	private Animator _animator;

}
