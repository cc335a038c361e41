/*
 * Fills eleven labels with text for the selected language when the scene starts. tablo_txt must
 * hold at least eleven objects that carry CCText.
 */
using UnityEngine;

public class sg_tablo : MonoBehaviour 
{	
	public GameObject[] tablo_txt;	
	void Start() 
	{
		// Each entry pairs with its own string table, indexed by Global.Select_Language.
		tablo_txt[0].GetComponent<CCText>().Text=Global.sh_tablo0[Global.Select_Language];		
		tablo_txt[1].GetComponent<CCText>().Text=Global.sh_tablo1[Global.Select_Language];		
		tablo_txt[2].GetComponent<CCText>().Text=Global.sh_tablo2[Global.Select_Language];		
		tablo_txt[3].GetComponent<CCText>().Text=Global.sh_tablo3[Global.Select_Language];
		tablo_txt[4].GetComponent<CCText>().Text=Global.sh_tablo4[Global.Select_Language];		
		tablo_txt[5].GetComponent<CCText>().Text=Global.sh_tablo5[Global.Select_Language];		
		tablo_txt[6].GetComponent<CCText>().Text=Global.sh_tablo6[Global.Select_Language];		
		tablo_txt[7].GetComponent<CCText>().Text=Global.sh_tablo7[Global.Select_Language];
		tablo_txt[8].GetComponent<CCText>().Text=Global.sh_tablo8[Global.Select_Language];
		tablo_txt[9].GetComponent<CCText>().Text=Global.sh_tablo9[Global.Select_Language];
		tablo_txt[10].GetComponent<CCText>().Text=Global.sh_tablo10[Global.Select_Language];		
	}		
}
