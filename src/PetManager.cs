/*
 * Builds and drives the pet selection strip, with one PetItem per saved mount laid out along a
 * horizontal scroll. It keeps two selections apart. curShowPet is the pet being viewed, and it
 * drives the animation, the attribute panel and the select frame. CurUsePet is the equipped pet,
 * and its type, level and slot are copied into GlobalData. InitPet waits a frame after Start and
 * builds items from LoadingSaveData's mount list. Creating and deleting go through
 * MountSystemManager first, and the code keeps each item's petNum equal to its list position,
 * which scrolling, clicks and GlobalData.PetNum rely on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class PetManager : MonoBehaviour {

	public PetItem petItemPre;
	private PetItem tempPetItem;
	private List<PetItem> petItemList = new List<PetItem>();
	private int _petToltalNum;
	/// <summary>
	/// Setting the count also resizes the scroll content. Six pets give 1.01 + 0.95 * 2 = 2.91,
	/// while 0 to 4 pets keep 1.01. A count of zero or less hides the frames and the upgrade, name
	/// and skill widgets.
	/// </summary>
	public int PetToltalNum{
		get{
			return _petToltalNum;
		}
		set{
			_petToltalNum = value;
			if(_petToltalNum<4){
				scroll.ContentLength = 1.01f;
			}else{
				scroll.ContentLength = 1.01f+0.95f*(_petToltalNum-4);
			}
			if(_petToltalNum <= 0){
				selectPetFrame.renderer.enabled = false;
				pitchOnPetFrame.renderer.enabled = false;
				PetAttribute.instance.AttriUpGradeBtn.gameObject.SetActive(false);
				PetAttribute.instance.PetNameText.renderer.enabled = false;
				PetAttribute.instance.PetMainSkillSprite.gameObject.SetActive(false);
			}else{
				selectPetFrame.renderer.enabled = true;
				pitchOnPetFrame.renderer.enabled = true;
				PetAttribute.instance.AttriUpGradeBtn.gameObject.SetActive(true);
				PetAttribute.instance.PetNameText.renderer.enabled = true;
				PetAttribute.instance.PetMainSkillSprite.gameObject.SetActive(true);
			}
		}
	}
	private Vector3 PetPos = Vector3.zero;
	public Transform petsContent;
	private int totalLine;
	
	private PetItem curUsePet;
	public PetItem CurUsePet{
		get{
			return curUsePet;
		}
		// Needs a non-null pet. CheckPet runs only on a change, but the GlobalData copy and the
		// frame move run on every assignment, so assigning the same pet again refreshes them.
		// GlobalData.PetType is one above PetItem.PetType, which is the mountId minus one.
		set{
			if(curUsePet!=value){
				curUsePet = value;
				MainSceneManager.instance.CheckPet(curUsePet.PetType);
			}
			GlobalData.PetType = curUsePet.PetType+1;
			GlobalData.PetLevel = curUsePet.petLevel;
			GlobalData.PetNum = curUsePet.petNum;
			pitchOnPetFrame.SetParent(curUsePet.transform);
			pitchOnPetFrame.localScale = Vector3.one;
			pitchOnPetFrame.localPosition = new Vector3(0,-0.27f,-0.03f);
			pitchOnTextSprite.renderer.enabled = true;
		}
	}
	private PetItem _curShowPet;
	public PetAnimationControl petAni;
	public Transform selectPetFrame;
	public Transform pitchOnPetFrame;
	public Transform pitchOnTextSprite;
	public Transform clickPitchOnTrans;
	public UIScrollableArea_zh scroll;
	private PetItem curShowPet{
		get{
			return _curShowPet;
		}
		// The whole switch is skipped while the animation is playing a skill or moving, so a
		// change asked for then is dropped. Otherwise the new model is created with direction 1
		// toward a higher slot, -1 toward a lower one, none for the same slot and 0 on the first
		// show. The old item shrinks to 0.8 and the new one grows to full size.
		set{
			if(PetAnimationControl.instance.isPlayingSkill==false&&PetAnimationControl.instance.isMove==false){

				petAni.CurPetTypeNum = value.PetType;
				
				if(_curShowPet!=null){
					if(value.petNum>_curShowPet.petNum){
						petAni.CreatePet(petAni.CurPetTypeNum,1);
					}else if(value.petNum<_curShowPet.petNum){
						petAni.CreatePet(petAni.CurPetTypeNum,-1);
					}
					Util_zh.DoTweenHandle(mITweenType.ScaleTo,Ease.OutCirc, 0.3f,new Vector3(0.8f,0.8f,1), _curShowPet.gameObject,true,0, null);
				}else{
					petAni.CreatePet(petAni.CurPetTypeNum,0);
				}
				Util_zh.DoTweenHandle(mITweenType.ScaleTo,Ease.OutCirc, 0.3f,Vector3.one, value.gameObject,true,0, null);
				_curShowPet = value;
				PetAttribute.instance.SetCurPet(_curShowPet.petNum,false);
				selectPetFrame.SetParent(_curShowPet.transform);
				selectPetFrame.localScale = Vector3.one;
				selectPetFrame.localPosition = Vector3.back*0.02f;
				// The Use prompt is placed under the shown pet only when that pet is not already
				// the one in use.
				if(_curShowPet==curUsePet){
					pitchOnTextSprite.renderer.enabled = true;
					clickPitchOnTrans.renderer.enabled = false;
				}else{
					pitchOnTextSprite.renderer.enabled = false;
					clickPitchOnTrans.renderer.enabled = true;
					clickPitchOnTrans.localPosition = _curShowPet.transform.localPosition+new Vector3(0,-0.5f,-0.03f);
				}
				moveToValue(_curShowPet.petNum);
			}
		}
	}

	public static PetManager instance;
	/// <summary>
	/// Mount ids that CreateNewPet draws at random for C, B and A quality eggs.
	/// </summary>
	public int[] typeC = {2,3};
	public int[] typeB = {4,5,6};
	public int[] typeA = {7,8};
	private void Awake(){
		instance = this;
		ScreenAdaptation();
		petItemPre.CreatePool();
	}
	/// <summary>
	/// Only a negative offset scale changes anything. A value of -2 moves the attribute panel 0.2
	/// to the left and reduces each axis of the panel's scale by 0.2.
	/// </summary>
	private void ScreenAdaptation(){
		float scale = UISceneManager.screenOffsetScale;
		if(scale>0){
		}else if(scale<0){
			scale=-scale;
			transform.FindChild("Attribute(Right)").localPosition += Vector3.left*0.1f*scale;
			transform.localScale -= Vector3.one*0.1f*scale;
		}
	}

	public List<PetItem> GetPetItemList(){
		return petItemList;
	}

	/// <summary>
	/// Starts the coroutine by name so that StopCoroutine can cancel a scroll already in progress
	/// before the new one begins.
	/// </summary>
	public void moveToValue(int index){
		StopCoroutine("movetovalue");
		StartCoroutine("movetovalue",index);
	}
	/// <summary>
	/// Moves scroll.Value linearly to index / (count - 1) over nine frames; with 5 pets, index 2
	/// targets 0.5. Nothing moves while the content length is 1.1 or less, which means four pets or
	/// fewer.
	/// </summary>
	private IEnumerator movetovalue(int index){
		float cur = scroll.Value;
		float tar = (1f/(petItemList.Count-1))*index;

		float offset = tar-cur;

		int length = 9;

		if(scroll.ContentLength>1.1f){
			for(int i = 0;i<length;i++){
				scroll.Value = cur+offset*i/(length-1);
				yield return 1;
			}
		}
	}
	void Start () {
		StartCoroutine(InitPet());
	}
	/// <summary>
	/// Waits one frame before reading the save data. With no pets, a C-quality pet is created only
	/// in auto-test mode.
	/// </summary>
	private IEnumerator InitPet(){
		yield return 1;
		
		PetToltalNum = LoadingSaveData.GetInstance().mountData.Count;
		if(PetToltalNum>0){
			for(int i = 0;i<PetToltalNum;i++){
				CreatePet(i,LoadingSaveData.GetInstance().mountData[i]);
			}
			// The used pet is set before the shown pet because the curShowPet setter compares
			// against it to decide on the Use prompt. GlobalData.PetNum must be a valid slot here.
			CurUsePet = petItemList[GlobalData.PetNum];
			curShowPet = CurUsePet;
		}else if(GlobalData.isAutoTest){
			CreateNewPet(EggQuality.Level_C);
			CurUsePet = instance.GetShowPet();
		}
	}
	/// <summary>
	/// Spawns an item from the pool created in Awake and scales it to 0.8 as unselected. In TV mode
	/// it links the item into scene 9's navigation: left to the previous pet, the first pet below
	/// button 2, and the last pet wrapping right to button 0.
	/// </summary>
	private void CreatePet(int index,MountData mountData){
		tempPetItem = petItemPre.Spawn ();	
		tempPetItem.transform.parent = petsContent;
		tempPetItem.transform.localPosition = CheckPetPos(index);
		tempPetItem.transform.localScale = new Vector3(0.8f,0.8f,1);

		tempPetItem.PetType =(int)mountData.mountId-1;
		tempPetItem.petNum = index;
		tempPetItem.petLevel = mountData.level;

		tempPetItem.name = "Pet_"+index;
		petItemList.Add(tempPetItem);
		if(GlobalData.isTVMode){
			BtnLink btnLink = new BtnLink();
			btnLink.keyBtn = tempPetItem.btn;
			btnLink.upBtn = CharacterSceneManager.instance.EggPanelBtn;
			if(index!=0){
				btnLink.leftBtn = petItemList[index-1].btn;
				// Sets the right neighbour of the last link in btnArr, which is the previous pet's
				// link only because each pet's link is appended in order.
				TVCtrl_UI.instance.scenesArr[9].btnArr[TVCtrl_UI.instance.scenesArr[9].btnArr.Count-1].rightBtn = btnLink.keyBtn;
			}else{
				TVCtrl_UI.instance.scenesArr[9].btnArr[2].downBtn = btnLink.keyBtn;
			}
			if(index==PetToltalNum-1){
				btnLink.rightBtn = TVCtrl_UI.instance.scenesArr[9].btnArr[0].keyBtn;
				TVCtrl_UI.instance.scenesArr[9].btnArr[0].leftBtn = btnLink.keyBtn;
				TVCtrl_UI.instance.scenesArr[9].btnArr[1].leftBtn = btnLink.keyBtn;
			}
			TVCtrl_UI.instance.scenesArr[9].btnArr.Add(btnLink);
		}
	}
	/// <summary>
	/// Slots are 0.95 apart starting at x = -1.2, so index 3 gives 1.65. The shared PetPos keeps y
	/// and z at zero.
	/// </summary>
	private Vector3 CheckPetPos(int index){
		PetPos.x = 0.95f*index-1.2f;
		return PetPos;
	}
	/// <summary>
	/// Assumes the new mount is appended as the last entry of mountData, then builds and shows it.
	/// The first pet ever created also becomes the used pet.
	/// </summary>
	public void CreateNewPet(EggQuality qulity){
		if(qulity == EggQuality.Level_C){
			MountSystemManager.instance.AddOneMount((MOUNTID)typeC[Random.Range(0,typeC.Length)]);
		}else if(qulity == EggQuality.Level_B){
			MountSystemManager.instance.AddOneMount((MOUNTID)typeB[Random.Range(0,typeB.Length)]);
		}else if(qulity == EggQuality.Level_A){
			int id = typeA[Random.Range(0,typeA.Length)];
			MountSystemManager.instance.AddOneMount((MOUNTID)id);
		}

		PetToltalNum++;
		CreatePet(PetToltalNum-1,LoadingSaveData.GetInstance().mountData[PetToltalNum-1]);
		curShowPet = petItemList[PetToltalNum-1];
		if(PetToltalNum == 1){
			PitchOnCurPet();
		}
		// A value of 1 scrolls to the end of the strip, where the new pet sits.
		scroll.Value = 1;
		LoadingSaveData.GetInstance().growthTaskSaveData.AddGrowthTaskData(GrowThTaskType.unlockMountNumber,1);
	}
	public void CreateNewPet(MOUNTID mounID){
		MountSystemManager.instance.AddOneMount(mounID);
		
		PetToltalNum++;
		CreatePet(PetToltalNum-1,LoadingSaveData.GetInstance().mountData[PetToltalNum-1]);
		curShowPet = petItemList[PetToltalNum-1];
		if(PetToltalNum == 1){
			CurUsePet = curShowPet;
		}
		scroll.Value = 1;
		LoadingSaveData.GetInstance().growthTaskSaveData.AddGrowthTaskData(GrowThTaskType.unlockMountNumber,1);
	}
	/// <summary>
	/// Removes the mount and its item, then repositions and renumbers the remaining items so that
	/// petNum again matches the list index. GlobalData.PetNum is synced last, after renumbering has
	/// shifted the used pet's slot.
	/// </summary>
	public void DeletePet(int index){
		MountSystemManager.instance.SellOneMount(index);
		tempPetItem = petItemList[index];
		if(CurUsePet == tempPetItem){
			//默认索引0为高级核心坦克 不能被替换
			CurUsePet = petItemList[0];		
		}
		// Slot 0 is shown while the list still holds the removed item, because the shown-pet
		// setter reads petNum from both the old and the new pet.
		curShowPet = petItemList[0];
		petItemList.RemoveAt(index);
		PetToltalNum--;
		Destroy(tempPetItem.gameObject);
		for(int i = 0;i<petItemList.Count;i++){
			petItemList[i].transform.localPosition = CheckPetPos(i);
			petItemList[i].petNum = i;
			petItemList[i].name = "Pet_"+i;
		}
		GlobalData.PetNum = CurUsePet.petNum;
	}
	/// <summary>
	/// The animation click runs in either case; a different pet is switched to first.
	/// </summary>
	public void PetBtnClick(int index){
		if(petItemList[index]!=curShowPet){
			curShowPet = petItemList[index];
			PetAttribute.instance.PetAniClick();
		}else{
			PetAttribute.instance.PetAniClick();
		}
	}
	public PetItem GetShowPet(){
		return curShowPet;
	}
	public PetItem GetUsePet(){
		return CurUsePet;
	}

	#region " 供外部调用 "
	public PetItem GetCurPet(){
		return curShowPet;
	}
	public void SetCurPet(int index){
		curShowPet = petItemList[index];
	}

	/// <summary>
	/// Falls back to slot 0 when the entry is null. An index outside the list throws.
	/// </summary>
	public PetItem GetPetOfIndex(int index){
		if(petItemList[index]!=null){
			return petItemList[index];
		}else{
			return petItemList[0];
		}
	}
	#endregion
	public void PitchOnCurPet(){
		CurUsePet = curShowPet;
		clickPitchOnTrans.renderer.enabled = false;
		pitchOnTextSprite.renderer.enabled = true;
	}
	/// <summary>
	/// The result is true when the shown pet is the used pet.
	/// </summary>
	public bool isCurUsePet(int index){
		if(CurUsePet==curShowPet){
			return true;
		}else{
			return false;
		}
	}
}
