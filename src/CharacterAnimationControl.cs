/*
 * Drives one character's LWF animations, outfit pieces and running particle effect, and turns
 * presses on the character into animations or menu calls. Start reads characterType once: free
 * characters take input on CharacterButton and cycle idle clips through RandomAni, while click and
 * room characters take input on the head and body buttons. Clip switches go through
 * ChangeAnimation, which re-arms a completion callback so a finished clip falls back to standing.
 * A press runs CharacterClickDown for double-click tracking, then a release handler plays a tap
 * clip or passes it to RoomPlayerObj. Coroutines are started by name so other methods can stop
 * them by name.
 */
using UnityEngine;
using System.Collections;
using System;

public class CharacterAnimationControl : MonoBehaviour {
	/// <summary>
	/// Set in the inspector; Start uses it to pick which buttons get colliders and whether the idle
	/// loop runs, and HeadClick and BodyClick use it to route taps.
	/// </summary>
	public CharacterType characterType;
    private CharacterAnimation characterAnimation;
    private CharacterSpriteAnimationHelperLWF characterSpriteAnimationHelperLWF;
	private LWFPlayerAnimatedSprite lwfSprite;
    private LWFPlayerAnimatedSprite lwfSpriteHead;

    public int AnimIndex;
	public tk2dUIItem CharacterButton;
	public tk2dUIItem HeadButton;
	public tk2dUIItem BodyButton;
    /// <summary>
    /// Seconds within which a second press counts as a double click; WaitDoubleClick waits the same
    /// time before clearing firstClick.
    /// </summary>
    private float doubeClickDelay = 1f;
	private float ClickTime;
	/// <summary>
	/// Set by the first press of a pair; the release handlers play a tap clip only while it is set,
	/// so the release of a double click, which clears it, plays nothing.
	/// </summary>
	private bool firstClick = false;
	private float firstClickTime = 0;
	private float secondClickTime = 0;
    private ParticleSystem runningEffect;

    public int characterNumIndex;
	public int clotheNumIndex;
	public int faceNumIndex;
	public int hatNumIndex;

    /// <summary>
    /// Local offsets for the running effect, indexed by effect number minus one in ChangeEffects,
    /// so effect numbers 1 to 7 have an entry.
    /// </summary>
    private Vector3[] runningEffectLocalPos = new Vector3[] { new Vector3(-2.20f, 0f, 0.2f), new Vector3(-0.86f, -0.96f, 0.2f), new Vector3(-0.70f, -0.47f, 0.2f), new Vector3(-0.58f, -0.61f, 0.2f), new Vector3(-1.45f, -0.81f, 0.2f), new Vector3(-1.29f, -0.65f, 0.2f), new Vector3(-1.40f, -0.57f, 0.2f) };

    public enum CharacterType
    {
        free = 0,
        click = 1,
        room = 2,
    }

	void Awake () {
      characterAnimation = this.GetComponent<CharacterAnimation>();
      characterSpriteAnimationHelperLWF = this.GetComponent<CharacterSpriteAnimationHelperLWF>();
    }

	void OnEnable(){
		CharacterButton.OnClick += CharacterButtonClick;
		HeadButton.OnDown += CharacterClickDown;
		BodyButton.OnDown += CharacterClickDown;
		HeadButton.OnUp += HeadClickUp;
		BodyButton.OnUp += BodyClickUp;
	}

	void OnDisable(){
		CharacterButton.OnClick -= CharacterButtonClick;
		HeadButton.OnDown -= CharacterClickDown;
		BodyButton.OnDown -= CharacterClickDown;
		HeadButton.OnUp -= HeadClickUp;
		BodyButton.OnUp -= BodyClickUp;
	}

	// Use this for initialization
	void Start () {
        // ChangeAnimation uses both sprites, so it relies on Start having filled these.
        lwfSprite = characterSpriteAnimationHelperLWF.lwfSprite;
        lwfSpriteHead = characterSpriteAnimationHelperLWF.lwfSpriteHead;
        // Free characters react only to the whole-body CharacterButton; click and room characters
        // react only to the head and body buttons.
        CharacterButton.collider.enabled = characterType == CharacterType.free;
        HeadButton.collider.enabled = !(characterType == CharacterType.free);
        BodyButton.collider.enabled = !(characterType == CharacterType.free);
        
        if (characterType == CharacterType.free){
			// Started by name so ResetAnimation can stop the RandomAni chain by name.
			StartCoroutine("InitFreeCharacter");
		}
	}

    public void SetCharacterNum(int index)
    {
        ChangeCharacter(index);
    }

	public void ResetAnimation(){
		// Stopping first leaves a single RandomAni chain; the new one begins with the standing
		// clip and a fresh wait.
		StopCoroutine("RandomAni");
		ChangeAnimation(0);
		StartCoroutine("RandomAni");
	}

	public void InitCharacter(int characterNum,int clotheNum,int faceNum,int hatNum,int effectNum){
		// The character goes first because ChangeCharacter reapplies the current clothes to the
		// new base; ChangeClothes then acts only if the clothing index differs.
		ChangeCharacter(characterNum);
		ChangeClothes(clotheNum);
		ChangeFaces(faceNum);
		ChangeHats(hatNum);
        ChangeEffects(effectNum);
		ChangeAnimation(0);
	}

	IEnumerator InitFreeCharacter(){
		yield return new WaitForSeconds(1);
		StartCoroutine("RandomAni");
	}

    private BaseCharacterID GetBaseCharacterID(int CharacterIDIndex)
    {
        BaseCharacterID result = BaseCharacterID.none;

        // Indices 0 to 4 map straight onto the enum; anything else, negatives included, gives
        // none.
        if (CharacterIDIndex < 5 && CharacterIDIndex >= 0)
        {
            result = (BaseCharacterID)CharacterIDIndex;
        }

        return result;
    }

	IEnumerator RandomAni(){
		ChangeAnimation(0);

		// Integer Range excludes its upper bound: the wait is 5, 6 or 7 s and the clip index 1 to
		// 4, which is Run, FirstPlaceLoop, SecondPlaceLoop or GooWalk.
		yield return new WaitForSeconds(UnityEngine.Random.Range(5,8));
		ChangeAnimation(UnityEngine.Random.Range(1,5));//处理特效
        
		yield return new WaitForSeconds(3);
		// Restarts itself by name rather than looping, so StopCoroutine("RandomAni") can end the
		// chain.
		StartCoroutine("RandomAni");
	}

	/// <summary>
	/// Completion callback for lwfSprite; its x and y arguments are ignored and the character goes
	/// back to standing.
	/// </summary>
	private void StandingState(int x, int y) {
		ChangeAnimation(0);
	}

	public void ChangeAnimation(int index,bool useRangeIndex = false,int tapIndex = 1){
        AnimIndex = index;
        characterAnimation.SetCharacterOpacity(1);
        // The running effect is stopped on every switch and turned back on only by the Run case.
        ShowEffect(false);
        // Removing before the switch and adding after leaves exactly one StandingState handler
        // however often this runs; without the removal each call would stack another.
        lwfSprite.animationCompleteDelegate -= new LWFPlayerAnimatedSprite.LWFAnimationCompleteDelegate(StandingState);
        // Range(1, 4) gives variant 1, 2 or 3 for the tap clips in cases 5 to 8; useRangeIndex
        // lets the caller pass a known variant in tapIndex instead.
        int integer = UnityEngine.Random.Range(1, 4);
        if (useRangeIndex)
        {
            integer = tapIndex;
        }
        switch (index)
        {
            case 0://站立
                this.characterSpriteAnimationHelperLWF.SetAnimation(CharacterAnimations.Standing, true);
                
                break;
            case 1://跑
                this.characterSpriteAnimationHelperLWF.SetAnimation(CharacterAnimations.Run, true);
                ShowEffect(true);
                break;
            case 2://领奖台结算跳跃
                this.characterSpriteAnimationHelperLWF.SetAnimation(CharacterAnimations.FirstPlaceLoop, true);
                break;
            case 3:
                this.characterSpriteAnimationHelperLWF.SetAnimation(CharacterAnimations.SecondPlaceLoop, true);//领奖台结算挣脱
                break;
            case 4:
                this.characterSpriteAnimationHelperLWF.SetAnimation(CharacterAnimations.GooWalk, true);
                break;
            case 5:
                this.characterSpriteAnimationHelperLWF.SetAnimationToHeadTap(integer);
                break;
            case 6:
                this.characterSpriteAnimationHelperLWF.SetAnimationToHeadTapAnim(integer);
                break;
            case 7:
                this.characterSpriteAnimationHelperLWF.SetAnimationToBodyTap(integer);
                break;
            case 8:
                this.characterSpriteAnimationHelperLWF.SetAnimationToBodyTapAnim(integer);
                break;
        }
        lwfSprite.SetTickRate((float)0.02);
        lwfSpriteHead.SetTickRate((float)0.02);
        lwfSprite.animationCompleteDelegate += new LWFPlayerAnimatedSprite.LWFAnimationCompleteDelegate(StandingState);
    }

	IEnumerator RunAnimations(){
		// Switches to Run only if it isn't already playing, so the clip isn't restarted; after 5 s
		// the effect stops and the character stands.
		if (this.characterSpriteAnimationHelperLWF.GetCurrentAnimation() != CharacterAnimations.Run){
			ChangeAnimation(1);
		}
		
		yield return new WaitForSeconds(5);
		ShowEffect(false);
		ChangeAnimation(0);
	}

	void CharacterClickDown(){
		ClickTime = Time.time;
        JudgeDoubleClick();
    }

	void HeadClickUp(){
		// Counts as a tap only if released within 0.2 s of the press and firstClick is still set.
		// In TV mode the head or body clip is picked at random, Range(0, 2) giving 0 or 1.
		if ((Time.time - ClickTime) < 0.2f && firstClick){
            if (GlobalData.isTVMode)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    HeadClick();
                }
                else
                {
                    BodyClick();
                }
            }
            else
            {
                HeadClick();
            }
		}
	}

	void BodyClickUp(){
		// Same rule as HeadClickUp, but outside TV mode it plays a body clip.
		if ((Time.time - ClickTime) < 0.2f && firstClick){
            if (GlobalData.isTVMode)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    HeadClick();
                }
                else
                {
                    BodyClick();
                }
            }
            else
            {
                BodyClick();
            }
		}
	}

    void JudgeDoubleClick()
    {
        // Example with the 1 s window: a press at t=0 sets firstClick; a press at t=0.6 calls
        // ClickAreaButtonClick and clears it, so that release plays nothing; a press at t=3
        // instead restarts the window and WaitDoubleClick clears the flag at t=4.
        if (!firstClick)
        {
            firstClick = true;
            firstClickTime = Time.time;
        } else if (Time.time - firstClickTime < doubeClickDelay)
        {
            CharacterScroll.instance.ClickAreaButtonClick();
            firstClick = false;
        } else
        {
            firstClickTime = Time.time;
            StartCoroutine("WaitDoubleClick");
        }
    }

    IEnumerator WaitDoubleClick()
    {
        yield return new WaitForSeconds(doubeClickDelay);
        firstClick = false;
    }

	public void HeadClick(){
        // Range(5, 7) gives 5 or 6, the two head tap cases of ChangeAnimation; animIndex is 1 to
        // 3.
        int index = UnityEngine.Random.Range(5, 7);
        int animIndex = UnityEngine.Random.Range(1, 4);
		if (characterType == CharacterType.room){
			// Room characters leave the clip to the RoomPlayerObj two levels up instead of
			// animating here.
			transform.parent.parent.GetComponent<RoomPlayerObj>().CharacterClick(index, animIndex);
		} else {
			ChangeAnimation(index);
		}
	}

    public void BodyClick()
    {
        // Range(7, 9) gives 7 or 8, the two body tap cases.
        int index = UnityEngine.Random.Range(7, 9);
        int animIndex = UnityEngine.Random.Range(1, 4);
        if (characterType == CharacterType.room)
        {
            transform.parent.parent.GetComponent<RoomPlayerObj>().CharacterClick(index, animIndex);
        }
        else
        {
            ChangeAnimation(index);
        }
    }

	private void CharacterButtonClick(){
		MainSceneManager.instance.CharacterBtnClick();
	}

    public void ChangeCharacter(int index){
		// Nothing happens when the index is unchanged; a new base also gets its clothes reapplied,
		// since ReplaceCharacterClothes takes the base ID.
		if (characterNumIndex!=index) {
			characterNumIndex = index;
            characterSpriteAnimationHelperLWF.ReplaceCharacterBase((BaseCharacterID)characterNumIndex);
            characterSpriteAnimationHelperLWF.ReplaceCharacterClothes((ClothID)clotheNumIndex,(BaseCharacterID)characterNumIndex);
        }
    }

    public void ChangeClothes(int index){
		if (clotheNumIndex != index)
        {
			clotheNumIndex = index;
            characterSpriteAnimationHelperLWF.ReplaceCharacterClothes((ClothID)clotheNumIndex, (BaseCharacterID)characterNumIndex);
        }
    }

    public void ChangeHats(int index){
		if (hatNumIndex != index) {
			hatNumIndex = index;
            characterSpriteAnimationHelperLWF.ReplaceCharacterHeadAccessory((HeadAccessoryID)hatNumIndex);
        }
    }

    public void ChangeFaces(int index){
		if (faceNumIndex != index) {
			faceNumIndex = index;
            characterSpriteAnimationHelperLWF.ReplaceCharacterFaceAccessory((FaceAccessoryID)faceNumIndex);
        }
    }

    public void ChangeEffects(int index)
    {
        // Works on the first child of the RunningEffect object: 0 destroys it, any other number
        // replaces it unless it already carries that number's name.
        if (index == 0)
        {
            if (transform.FindChild("RunningEffect").childCount > 0)
            {
                Destroy(transform.FindChild("RunningEffect").GetChild(0).gameObject);
            }
        }
        else
        {
            if (transform.FindChild("RunningEffect").childCount > 0)
            {
                // The RunEF_ name set below is what this check matches, so passing the current
                // effect number does nothing.
                if (transform.FindChild("RunningEffect").GetChild(0).name != ("RunEF_" + index))
                {
                    Destroy(transform.FindChild("RunningEffect").GetChild(0).gameObject);
                }
                else
                {
                    return;
                }
            }
            GameObject effect = Instantiate(Resources.Load("ExhaustAccessoryID/TW" + index) as GameObject) as GameObject;
            effect.transform.SetParent(transform.FindChild("RunningEffect"));
            effect.transform.localScale = Vector3.one;
            effect.transform.localPosition = runningEffectLocalPos[index - 1];
            effect.name = "RunEF_" + index;
            runningEffect = effect.GetComponent<ParticleSystem>();
            // PlayEffect also restarts RunAnimations, so a newly equipped effect plays with the
            // Run clip for 5 s.
            PlayEffect();
        }
    }

    void PlayEffect()
    {
        // Skipped while the effect is already playing, so repeated calls don't restart the 5 s
        // run.
        if (runningEffect != null && !runningEffect.isPlaying)
        {
            StopCoroutine("RunAnimations");
            StartCoroutine("RunAnimations");
            runningEffect.Play();
        }
    }

    public void ShowEffect(bool isShow)
    {
        if (runningEffect != null)
        {
            if (isShow)
            {
                if (!runningEffect.isPlaying)
                {
                    runningEffect.Play();
                }
            }
            else
            {
                if (!runningEffect.isStopped)
                {
                    runningEffect.Stop();
                }
            }
        }
    }
}
