/*
 * Plays an entrance animation for a set of objects. Start records each object's resting local
 * position or scale. Move then offsets each object by TransOffset and tweens it back over 0.6 s
 * with an OutBack ease. A non-empty MoveTypes picks move (0) or scale (1) per object; otherwise
 * MoveType applies to all. Start must have run before Move.
 */
using UnityEngine;
using DG.Tweening;

public class SceneModuleMove : MonoBehaviour {

    public EScene PreviousScene = EScene.main;
    public bool HasBackButton = false;
	
	public GameObject[] Modules;	//移动的物体
	public Vector3[] TransOffset;	//与原位置的偏移
	
	public int MoveType = 0;	//设置移动类型 物体整体move 还是 物体缩放scale
	public int[] MoveTypes;
	
	private Vector3[] InitPos;
    //是否为手动开关控制
	public bool isShowOn = false;
    public bool isDontMove = false; 
	//目标位置
	private Transform[] TargetLocalPos;

	// Use this for initialization
	void Start () 
	{	
		InitPos = new Vector3[Modules.Length];
		
		// TransOffset, and MoveTypes when used, need an entry per module. A type other than 0 or 1
		// leaves InitPos at zero, and ModuleMove skips that module.
		if(MoveTypes.Length == 0){
			if(MoveType == 0){
				for (int i = 0; i < Modules.Length; i++) {
					InitPos [i] = Modules [i].transform.localPosition;
				}
			}else if(MoveType == 1){
				for (int i = 0; i < Modules.Length; i++) {
					InitPos [i] = Modules [i].transform.localScale;
				}
			}
		}else {
			for (int i = 0; i < Modules.Length; i++) {
				if(MoveTypes[i] == 0){
					InitPos [i] = Modules [i].transform.localPosition;
				}else if(MoveTypes[i] == 1){
					InitPos [i] = Modules [i].transform.localScale;
				}
			}
		}
			
	}


    public void Move()
    {
        if (isDontMove)
        {
            return;
        }

		if(MoveTypes.Length == 0){
			for(int i = 0; i < Modules.Length; i ++){
				ModuleMove(MoveType, Modules[i], TransOffset[i], InitPos[i] ,0.6f,Ease.OutBack);
			}	
		}else {
			for(int i = 0; i < Modules.Length; i ++){
				ModuleMove(MoveTypes[i], Modules[i], TransOffset[i], InitPos[i] ,0.6f,Ease.OutBack);
			}
		}

    }

	void ModuleMove(int MoveType, GameObject TargetObj, Vector3 Offset, Vector3 initPos, float time, Ease easeType)
	{
		DOTween.Kill(transform);
		if (MoveType == 0)
		{
			// The jump is relative to the current value, and the tween always ends at the recorded
			// resting value.
			TargetObj.transform.localPosition += Offset;
			TargetObj.transform.DOLocalMove(initPos, time).SetEase(easeType);
		}
		else if (MoveType == 1)
		{
			TargetObj.transform.localScale += Offset;
			// For example, a resting scale of 1 with an offset of (-1, -1, -1) starts at 0 and
			// grows back to 1.
			TargetObj.transform.DOScale(initPos, time).SetEase(easeType);
		}
	}
}
