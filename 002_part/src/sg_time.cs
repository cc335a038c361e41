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
		// Minutes always get a leading zero, so only one-digit minutes display correctly.
		if (Global.sh_time_num_sec>9)
			GetComponent<CCText>().Text=string.Format("0{0}:{1}",Global.sh_time_num_minut,Global.sh_time_num_sec);
		else
			GetComponent<CCText>().Text=string.Format("0{0}:0{1}",Global.sh_time_num_minut,Global.sh_time_num_sec);
		
		ms_time+=Time.deltaTime;
		
		// The leftover over one second is dropped, so each tick is slightly longer than a second.
		if (ms_time>1)
		{
			Global.sh_time_num_sec-=1;
			ms_time=0;
		}
		// Wraps when seconds drop below 1, so 1:00 goes to 0:59 without showing 1:00 as 0:00.
		if (Global.sh_time_num_sec<1 && Global.sh_time_num_minut>0)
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
