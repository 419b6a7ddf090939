/*
 * Plays a timed sprite animation and returns the object to the pool when the time runs out or when
 * the given character dies, whichever comes first. Play subscribes to that character's
 * CharacterDeath event. Both exit paths check and set mOverFlag, so the object is despawned only
 * once. The subscription is removed when the timer ends or when the object is disabled.
 */
using UnityEngine;
using System.Collections;

public class MessfiledEffect : MonoBehaviour {

    public tk2dSpriteAnimator anim;
    private Character mCharacter;
    private bool mOverFlag;

    public void Play(float time, Character character = null)
    {
        // Stopping the animation first makes a reused object start its animation over.
        anim.Stop();
        mOverFlag = false;
        mCharacter = character;
        if (mCharacter != null)
        {
            mCharacter.CharacterDeath += HandleDeathEvent;
        }
        StartCoroutine(PlayEffect(time));
    }

    void OnDisable()
    {
        if (mCharacter != null)
        {
            mCharacter.CharacterDeath -= HandleDeathEvent;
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

	IEnumerator PlayEffect(float time)
	{
		anim.Play();
        yield return new WaitForSeconds(time);
		anim.Stop();
        if (mCharacter != null)
        {
            mCharacter.CharacterDeath -= HandleDeathEvent;
        }
        mCharacter = null;
        if (!mOverFlag)
        {
            MonoSingleton<AssembleModel>.Instance.Despawn(transform, "prefabs");
            mOverFlag = true;
        }
	}

    IEnumerator DespawnSelf(float time)
    {
        yield return new WaitForSeconds(time);
        mCharacter = null;
        if (!mOverFlag)
        {
            MonoSingleton<AssembleModel>.Instance.Despawn(transform, "prefabs");
            mOverFlag = true;
        }
    }
}
