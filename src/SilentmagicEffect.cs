/*
 * Plays a short effect animation and shows up to three buff icons, each for its own configured
 * time, then returns the object to the pool after the given time. PlayEffect starts a timer for
 * each icon whose time is not zero, starts the despawn timer, and stops the animation after one
 * second. mOverFlag keeps the object from being despawned twice.
 */
using UnityEngine;
using System.Collections;

public class SilentmagicEffect : MonoBehaviour {

	public tk2dSpriteAnimator anim;
	Character mCharacter;
	bool mOverFlag = false;
    public float jump2Time;
    public float jump1Time;
    public float skill1Time;
    public GameObject[] BuffIcon;

	public void Play(float time, Character character = null)
	{
		anim.Stop();
		mOverFlag = false;
		mCharacter = character;
		StartCoroutine(PlayEffect(time));
	}
	
	void OnDisable()
	{
	}
	
	IEnumerator PlayEffect(float time)
	{
		anim.Play();
        // A time of zero skips that icon, so the BuffIcon entry at index 0, 1 or 2 is only needed
        // when its time is not zero.
        if (jump2Time != 0)
        {
            StartCoroutine(ForbiddenJump2());
        }
        if (jump1Time != 0)
        {
            StartCoroutine(ForbiddenJump1());
        }
        if (skill1Time != 0)
        {
            StartCoroutine(ForbiddenSkill1());
        }
        StartCoroutine(DespawnSelf(time));
		yield return new WaitForSeconds(1f);
		anim.Stop();

	}
	
	IEnumerator DespawnSelf(float time)
	{
		yield return new WaitForSeconds(time);
		// The character reference is cleared before the object goes back to the pool.
		mCharacter = null;
		if (!mOverFlag)
		{
			MonoSingleton<AssembleModel>.Instance.Despawn(transform, "prefabs");
			mOverFlag = true;
		}
	}

    void HandleDeathEvent()
    {
        if (!mOverFlag)
        {
            MonoSingleton<AssembleModel>.Instance.Despawn(transform, "prefabs");
            mOverFlag = true;
        }
    }

    IEnumerator ForbiddenJump2() {
        BuffIcon[0].SetActive(true);
        yield return new WaitForSeconds(jump2Time);
        BuffIcon[0].SetActive(false);
    }

    IEnumerator ForbiddenJump1()
    {
        BuffIcon[1].SetActive(true);
        yield return new WaitForSeconds(jump1Time);
        BuffIcon[1].SetActive(false);
    }

    IEnumerator ForbiddenSkill1()
    {
        BuffIcon[2].SetActive(true);
        yield return new WaitForSeconds(skill1Time);
        BuffIcon[2].SetActive(false);
    }
}
