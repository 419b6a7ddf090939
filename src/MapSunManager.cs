/*
 * When GlobalData.isOpenTX is on and the map needs a sun, spawns a sun ahead of the camera,
 * parents it to the camera and drifts it in parallax each frame. Once the camera is more than 10
 * units past it, the sun is destroyed, and the next one waits until the camera travels a random
 * distance beyond that point, and is only created while the camera is short of the map length.
 */
using UnityEngine;

public class MapSunManager : MonoBehaviour
{
	Vector3 sunInitPos;
	Vector3 sunPosOffset;
	Vector3 DestroyPos;
	Vector3 CreateOffset;
	Transform MainCameraPos;	
	bool isShowSun;
	public GameObject SunPrefab;
	GameObject SunObj;
	int MapLenth;
	tk2dCamera MainTk2dCamera;
	
	float PosScaleX = 0.6f;
	float PosScaleY = 0.95f;
	
	Vector3 SunPosOffset = new Vector3 (8f, 2.5f , 30f);
	bool isMapNeedSunShow;
	void Awake()
	{
	}
	
	void Start()
	{
		if (GlobalData.isOpenTX) {
			MapLenth = (int)CheckPointManager.intance.mapLength;
		}
	}
	
	void Update()
	{
		if (GlobalData.isOpenTX) {
			if (!isMapNeedSunShow) {
				return;
			}
			if(!isShowSun)
			{
				if (MainCameraPos.position.x>=DestroyPos.x + CreateOffset.x ) {
					if (MainCameraPos.position.x < MapLenth) {
						SunObj = Instantiate(SunPrefab,MainCameraPos.position + SunPosOffset,Quaternion.identity) as GameObject;
						sunInitPos = SunObj.transform.position;
						SunObj.transform.parent = MainCameraPos;
						isShowSun = true;
					}
				}
			} else {
				if (MainCameraPos.position.x - SunObj.transform.position.x >10) {
					Destroy(SunObj);
					DestroyPos = SunObj.transform.position;					
					// Integer Random.Range excludes its upper bound, so the gap is 50 to 79 units.
					CreateOffset.x = Random.Range(50,80);
					isShowSun = false;
				} else {
					sunPosOffset.x = PosScaleX*(MainCameraPos.position.x - sunInitPos.x + SunPosOffset.x);
					sunPosOffset.y = PosScaleY*(MainCameraPos.position.y - sunInitPos.y + 2.7f/MainTk2dCamera.ZoomFactor);
					SunObj.transform.position = sunPosOffset + sunInitPos;		
				}
			}
		}
	}
}
