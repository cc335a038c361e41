using UnityEngine;

/// <summary>
/// Counts down the level timer in Global minutes and seconds and returns to the menu at zero.
/// </summary>
public class sg_time : MonoBehaviour 
{	
	float ms_time;
	GameObject watch;
	void Start() 
	{
		ms_time=0;
		watch=GameObject.Find("time_menu");
	}
	void Update() 
	{
		if (Global.sh_time_num_sec>9)
			GetComponent<CCText>().Text=string.Format("{0:00}:{1}",Global.sh_time_num_minut,Global.sh_time_num_sec);
		else
			GetComponent<CCText>().Text=string.Format("{0:00}:0{1}",Global.sh_time_num_minut,Global.sh_time_num_sec);
		
		ms_time+=Time.deltaTime;
		
		// The leftover over one second is kept for the next tick.
		if (ms_time>1)
		{
			Global.sh_time_num_sec-=1;
			ms_time-=1;
		}
		// Wraps when seconds drop below 0, so 1:00 shows and then goes to 0:59.
		if (Global.sh_time_num_sec<0 && Global.sh_time_num_minut>0)
		{
			Global.sh_time_num_minut-=1;
			Global.sh_time_num_sec=59;
			if (watch)
			{
				watch.gameObject.GetComponent<Animator>().Play(Animator.StringToHash("main_watch")); 
			}
		}
		if (Global.sh_time_num_minut<0)
		{
			Global.sh_time_num_minut=0;
		}
		if (Global.sh_time_num_sec<0)
		{
			Global.sh_time_num_sec=0;
		}
		if (Global.sh_time_num_minut==0 && Global.sh_time_num_sec==0)
		{
			//return to menu
			Application.LoadLevel("defaut");
		}
	}
}
