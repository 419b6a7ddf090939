/*
 * Test harness for mounts. The spawn button runs ShowMount, which loads a mount prefab from
 * Resources by its MOUNTID name, pools and spawns it at x = -20, gives it level data, and half a
 * second later moves it to the origin. The anim button calls Initial on the last spawned mount, so
 * a spawn must come first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GMMount : MonoBehaviour 
{
	public Button spawButton;
	public Button animButton;

	private MOUNTID mountID = MOUNTID.Bear;
	private int mountLevel = 1;

	private MountTools mountCurrent;

	// Use this for initialization
	void Start () 
	{
		EventTriggerListener.Get(spawButton.gameObject).onClick = OnButtonClick;
		EventTriggerListener.Get(animButton.gameObject).onClick = OnButtonClick;
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	private void OnButtonClick(GameObject go)
	{
		if(go == spawButton.gameObject)
		{
			Debug.Log("spawButton");
			StartCoroutine("ShowMount");
		}
		else if(go == animButton.gameObject)
		{
			Debug.Log("animButton");
			mountCurrent.Initial();
		}
	}

	IEnumerator ShowMount()
	{
		GameObject o = Resources.Load("Mount/" + mountID.ToString()) as GameObject;
		
		MountTools mount = o.GetComponent<MountTools>();
		
		mount.CreatePool();
		
		mountCurrent = mount.Spawn(new Vector3(-20, 0, 0));
		mountCurrent.transform.parent = gameObject.transform;
		
		// mountLevel counts from 1, so level 1 reads mountLevel[0].
		mountCurrent.mountData = new MountBean(Singleton<LoadingResources>.Instance.mountSaveData[mountID].mountLevel[mountLevel - 1]);
		
		yield return new WaitForSeconds(0.5f);
		
		mountCurrent.transform.position = Vector3.zero;
	}
}
