using UnityEngine;

public class TextGui : MonoBehaviour {
	
	string real_strng = "Маленькие зайчики потерялись в лесу.\nТолько Пинки Пай может помочь им.\n Постарайтесь не провалиться и избегайте\nстолкновения с плохими поняшками.\n";
	string real_strng2 = "Поздравляем вас! Вы спасли зайчиков {0} из {1}\nИ нашли монет {2}, потратьте их.\n посетив сайт games.example.\nТам на этим монеты можно купить \nпитомцев и подарки.";
	
    public float speed = 5;
    private float fpos;
	void Start () {
		fpos = 0;

	}
	sg_player_sneshok _controller;
	void Update () {
		// fpos counts revealed characters; at speed 5, one second reveals 5.
		fpos += speed * Time.deltaTime;				
		if(this.gameObject.name == "GUI Text2"){
			if(real_strng2.Length > 0){
				// The second value is the total, max_bunny: 7 saved of 10 gives "7 из 10".
				string text = string.Format( real_strng2 , Global.num_bunny,Global.max_bunny ,Global.num_score);
				// The formatted text can be longer or shorter than the template, so typing stops at
				// its own length.
				if((int)Mathf.Abs(fpos) <= text.Length){
                    gameObject.GetComponent<GUIText>().text  = text.Substring (0,(int)Mathf.Abs(fpos));
				}
			}
		}else{
		    // Once fpos passes the length, the full text stays as last set.
		    if(real_strng.Length > 0 && (int)Mathf.Abs(fpos) <= real_strng.Length ){
                gameObject.GetComponent<GUIText>().text  = real_strng.Substring (0,(int)Mathf.Abs(fpos));
		    }
		}
	}
}
