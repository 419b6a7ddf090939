/*
 * Shield skill attached to the caster. Start shows one effect object per charge (Data[0]) and adds
 * a damage-reduction buff (Data[2]) for Data[1] seconds. Appear adds a shield buff holding the
 * charge count; its hit callback removes a charge and its finish callback ends the skill.
 * Disappear can come from the timer, the shield buff finishing, the last charge, or DestoryEvent,
 * and IsOver lets only the first call act.
 */
using UnityEngine;
using System.Collections;

public class JinZhongZhao : SkillManager
{

	public GameObject[] PsNum;
	private int SkillNum;
	private float SkillTime;
	private string  Reduction;

	//防止在多面体怪物的爆炸中无法解除盾牌的问题
	private bool IsOver;



	void Start ()
	{
		CacheCharacter.DestoryEvent += Disappear;

		Name = SkillName.JinZhongZhao;
		transform.parent = conjure;
		transform.localPosition = new Vector3 (-0.47f, 0.67f, 0);
		SkillNum = int.Parse (Data [0]);
		SkillTime = float.Parse (Data [1]);
		Reduction = Data [2];
		StartCoroutine (Appear ());

		for (int i=0; i<SkillNum; i++) {
			// PsNum needs at least SkillNum elements, or this throws.
			PsNum [i].SetActive (true);
		}
		IsOver = false;
		CacheCharacter.mBuffMgr.AddBuff (CacheCharacter, BuffID.SUBNEGATIVE, SkillTime, Reduction);

	

	}

	void OnDisable(){
		CacheCharacter.DestoryEvent -= Disappear;
		StopCoroutine (Appear ());
	}

	IEnumerator Appear ()
	{
		CacheCharacter.mBuffMgr.AddBuff (CacheCharacter, BuffID.SHIELD, SkillTime, "" + SkillNum, ShiledSubEvent,ShieldBuffFinish);
		yield return new WaitForSeconds (SkillTime);
		Disappear ();
	}

	void ShieldBuffFinish(Buff buff){
		Disappear ();
	}

	void ShiledSubEvent ()
	{
		// With 3 charges, for example, hits hide PsNum[2] and then PsNum[1], and the third hit
		// calls Disappear.
		SkillNum--;
		Debug.Log ("JinZhongZhao SkillNum : " + SkillNum);
		if (SkillNum > 0) {
			PsNum [SkillNum].SetActive (false);
		} else {
			Disappear ();
		}
	}

	void Disappear ()
	{
		if (!IsOver) {
			IsOver = true;
			// The shield buff is removed only while charges remain; the damage reduction ends
			// with the shield either way.
			if (SkillNum > 0) {
				CacheCharacter.mBuffMgr.RemoveBuffID (BuffID.SHIELD);
			}
			CacheCharacter.mBuffMgr.RemoveBuffID (BuffID.SUBNEGATIVE);
			Destroy (gameObject);
		}
	}

}
