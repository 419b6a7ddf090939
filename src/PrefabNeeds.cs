/*
 * Keeps a static cache of prefabs by name, which LoadingSkill fills once; Spear reads WhiteStar
 * from it, so LoadingSkill must run before a spear lands.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabNeeds : MonoBehaviour {

	public static Dictionary<string,GameObject> prefab = new Dictionary<string, GameObject>();

	public static void LoadingSkill()
	{
		//提取预制物
		if(!prefab.ContainsKey("WhiteStar"))
		{
			prefab.Add("WhiteStar" , Resources.Load("Effect/WhiteStar") as GameObject);
			prefab.Add("Sign" , Resources.Load("Effect/Sign") as GameObject);
			prefab.Add("FireRaindrops" , Resources.Load("Prefab/FireRaindrops") as GameObject);
			prefab.Add("Wool" , Resources.Load("Prefab/Wool") as GameObject);
			prefab.Add("CaterpillarShit" , Resources.Load("Prefab/CaterpillarShit") as GameObject);
		}
	}
}
