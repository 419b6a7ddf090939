/*
 * Sets UI input blocking and scene-exit locking together from one flag.
 */
using UnityEngine;

public class NetworkConnection 
{
	public static void HasNetHint ( bool isHas )
	{
		UISceneManager.refuseInput = isHas;
		UISceneManager.refuseExitScene = isHas;
	}
}
