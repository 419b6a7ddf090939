/*
 * Drives the pet button in battle. A star gauge fills as ProgressNum rises, and when it reaches
 * TotalProgressNum the pet becomes available. Setting ProgressNum back to 0 starts an iTween
 * countdown over PetDurationTime that drains a second gauge, after which the button returns to its
 * idle look. The MountDeath event cuts that countdown short. Update moves the displayed fill
 * toward ProgressNum by one step per frame, and PlayerPrefs counters limit how often the release
 * hints appear.
 */
using UnityEngine;
using System.Collections;

public class UIPetEnergyProgress : MonoBehaviour {
	public tk2dUIItem petBtn;

	private int TotalProgressNum = 100;
	private int tempNum = 0;
	private int progressNum = 0;
	private bool IsChanging = false;
	private float ReleaseProCubeNum = 0;
	
	public tk2dSprite PetSprite;
	public tk2dSprite PetFrameSprite;
	 
	public tk2dSpriteAnimator petLightAni;

	public tk2dClippedSprite PetStarEnergy_Add_M;
	private Material PetStarEnergy_Reduce_M;
	public SpriteRenderer PetStarEnergy_Reduce;

    private float PetDurationTime = 5f;

    int mountNum = 0;

	private Vector3 offsetEulerAngles = -Vector3.forward*3.6f;
    Rect petStarRect = new Rect(0, -1, 1, 1);

    public static UIPetEnergyProgress instance;

    bool MountFlag = false;

	public int ProgressNum{
		set {
            // The change test uses the value before clamping. A rise plays a short pulse on the
            // pet sprite, but only while the object is active.
            if (value != progressNum) {
                if (value > progressNum && this.gameObject.activeSelf) {
                    Change1();
                }
                if (value < 0) {
                    value = 0;
                }
                else if (value > TotalProgressNum) {
                    value = TotalProgressNum;
                }
                progressNum = value;

                // Reaching the top enables the pet and reaching zero starts the release countdown.
                if (progressNum == TotalProgressNum) {
                    PetEnergyFull();
                }
                else if (progressNum == 0) {
                    ReleasePetEnergy();
                }
            }
		}
		get{
			return progressNum;
		}
	}

    void Awake() {
        instance = this;

        // Reading .material gives this renderer its own material instance, so the shader values
        // set later affect only this gauge.
        PetStarEnergy_Reduce_M = PetStarEnergy_Reduce.material;
    }

    IEnumerator GetMianCharacterPet() {
        yield return 1;
        if (MountFlag) {
            CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<Character>().MountDeath += PetDieEvent;
            PetDurationTime = CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<CharacterAttribute>().mountBean.lastTime;
        }
    }

    void OnDestroy() {
        if (MountFlag) {
            GameManager.intance.StartRun -= StartRun;
            if (CharacterAttributeOfMainPlayer.instance.mainPlayer != null) {
                CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<Character>().MountDeath -= PetDieEvent;
            }
        }
    }
	
	// Use this for initialization
	void Start () {
        // Guide mode uses a fixed total of 42; otherwise the total comes from the player's
        // starMountNeed.
        if (GlobalData.gameModeType == GameModeType.Guide) {
            TotalProgressNum = 42;
        }
        else {
            TotalProgressNum = CharacterAttributeOfMainPlayer.instance.starMountNeed;
        }

        // MountFlag decides whether StartRun and MountDeath are hooked at all, and OnDestroy
        // unhooks them under the same flag.
        if (CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<CharacterAttribute>().mountBean != null) {
            MountFlag = true;
        }
        else {
            MountFlag = false;
        }

        offsetEulerAngles = -Vector3.forward *(360f / TotalProgressNum);

		PetStarEnergy_Add_M.ClipRect = petStarRect;

        PetStarEnergy_Reduce_M.SetFloat("_StarMax", 100);

        if (MountFlag) {
            GameManager.intance.StartRun += StartRun;
        }
	}

    void StartRun() {
        CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<Character>().MountDeath += PetDieEvent;
        PetDurationTime = CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<CharacterAttribute>().mountBean.lastTime;
    }
	
	// Update is called once per frame
	void Update () {
        if (ProgressNum > tempNum) {
            // The shown fill follows the real value one unit per frame, and the clip rect's y runs
            // from -1 (empty) to 0 (full). For example, with a total of 42 and tempNum at 21, y is
            // 21/42 - 1 = -0.5.
            tempNum++;
            petStarRect.y = tempNum / (float)TotalProgressNum - 1;

			PetStarEnergy_Add_M.ClipRect = petStarRect;
		}
		else if (ProgressNum < tempNum) {
            // A drop to 0 empties the display at once instead of counting down.
            if (ProgressNum == 0) {
                tempNum = 0;
            }
            else {
                tempNum--;
            }

            petStarRect.y = tempNum / (float)TotalProgressNum - 1;

			PetStarEnergy_Add_M.ClipRect = petStarRect;
		}
	}

    void Change1() {
        float scaleTime = 0.07f;
        IsChanging = true;
        // Scales the pet sprite up to 1.05 over 0.07 s, then Change2 brings it back to 1.
        // IsChanging stays true in between.
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.InCubic, scaleTime, Vector3.one * 1.05f, PetSprite.gameObject, Change2);
    }

    void Change2() {
        float scaleTime = 0.07f;
        IsChanging = true;
        Util_zh.DoTweenHandle(mITweenType.ScaleTo, DG.Tweening.Ease.InCubic, scaleTime, Vector3.one, PetSprite.gameObject, true, 0f, ChangeComplete);
    }

    void ChangeComplete() {
        IsChanging = false;
    }

    void PetEnergyFull() {
        PetStarEnergy_Reduce.renderer.enabled = true;
        // 27 fills the drain gauge's _StarNum completely, and ReleaseProCube maps the countdown
        // into the range 0 to 27.
        PetStarEnergy_Reduce_M.SetFloat("_StarNum", 27);
        PetEnable();

        // The release hint shows at full energy until the pet has been released three times, a
        // count kept in PlayerPrefs across sessions.
        ReleasePetIndex = PlayerPrefs.GetInt("ReleasePetIndex", 0);
        if (ReleasePetIndex < 3) {
            StopCoroutine("ShowReleasePetHint");
            StartCoroutine("ShowReleasePetHint", 0);
        }
    }

    void ReleasePetEnergy() {
        // iTween calls onupdate and oncomplete by method name, so ReleaseProCube and HindTimeBar
        // must keep their names.
        iTween.Stop(this.gameObject);

        PetStarEnergy_Reduce.transform.parent.gameObject.SetActive(true);

        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("time", PetDurationTime);
        // Counts TotalProgressNum down to 0 over PetDurationTime seconds. That is the mount's
        // lastTime once StartRun has run, and 5 before then.
        ht.Add("from", TotalProgressNum);
        ht.Add("to", 0);
        ht.Add("onupdate", "ReleaseProCube");
        ht.Add("oncomplete", "HindTimeBar");
        ht.Add("oncompletetarget", this.gameObject);
        iTween.ValueTo(this.gameObject, ht);
    }

    void ReleaseProCube(float index) {
        ReleaseProCubeNum = index;
        // For example, with a total of 100 and a tween value of 50, _StarNum is 50 / 100 * 27 =
        // 13.5. Values under 0.1 are forced to 0.
        float num = ReleaseProCubeNum / TotalProgressNum * 27;
        if (num < 0.1f) num = 0;
        PetStarEnergy_Reduce_M.SetFloat("_StarNum", num);
    }

    void HindTimeBar() {
        PetStarEnergy_Reduce.transform.parent.gameObject.SetActive(false);
        PetDisable();
    }

    void PetDieEvent() {
        StopCoroutine("ShowReleasePetHint");
        if (releaseHint.activeSelf) {
            releaseHint.SetActive(false);
        }

        iTween.Stop(this.gameObject);
        PetDisable();


        if (ReleaseProCubeNum > 0) {
            // The rest of the gauge drains at 0.01 s per unit with ease-out, so 60 units left take
            // 0.6 s. With nothing left, no tween starts.
            float time = ReleaseProCubeNum * 0.01f;
            Hashtable ht = new Hashtable();
            ht.Add("easeType", iTween.EaseType.easeOutCubic);
            ht.Add("time", time);
            ht.Add("from", ReleaseProCubeNum);
            ht.Add("to", 0);
            ht.Add("onupdate", "ReleaseProCube");
            ht.Add("oncomplete", "HindTimeBar");
            ht.Add("oncompletetarget", this.gameObject);
            iTween.ValueTo(this.gameObject, ht);
        }
    }

    public void InitPetBtn() {
        if (CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<CharacterAttribute>().mountID == 0) {
            mountNum = 0;
        }
        else {
            // mountID is shifted down by one for the sprite name, so mountID 3 uses "Pet_2_0".
            // mountID 0 also maps to 0.
            mountNum = (int)CharacterAttributeOfMainPlayer.instance.mainPlayer.GetComponent<CharacterAttribute>().mountID - 1;
        }
        PetSprite.SetSprite(string.Format("Pet_{0}_0", mountNum));
        PetSprite.scale = Vector3.one;
        PetFrameSprite.SetSprite("petBtnFrame_0");

        petLightAni.renderer.enabled = false;
    }

    public void PetDisable() {
        // Also ends the endless glow loop that ReleasePet starts.
        StopCoroutine("playPetSkillEffect");
        PetSprite.SetSprite(string.Format("Pet_{0}_0", mountNum));
        PetFrameSprite.SetSprite("petBtnFrame_0");
        PetSprite.scale = Vector3.one;

        if (petLightAni.IsPlaying("Petxuli")) {
            petLightAni.Stop();
        }
        petLightAni.renderer.enabled = false;
    }

    public void PetEnable() {
        PetSprite.SetSprite(string.Format("Pet_{0}", mountNum));
        PetFrameSprite.SetSprite("petBtnFrame_1");
        PetSprite.scale = Vector3.one;

        StartCoroutine("playPetEnableAni");
    }

    IEnumerator playPetEnableAni() {
        petLightAni.renderer.enabled = true;
        petLightAni.Play("Petxuli");
        yield return new WaitForSeconds(0.25f);
        petLightAni.Stop();
        petLightAni.renderer.enabled = false;
    }

    IEnumerator playPetSkillEffect() {
        StopCoroutine("playPetEnableAni");
        if (petLightAni.IsPlaying("Petxuli")) {
            petLightAni.Stop();
        }
        petLightAni.renderer.enabled = true;
        petLightAni.GetComponent<tk2dSprite>().color = Color.white;
        petLightAni.GetComponent<tk2dSprite>().SetSprite("chongwuUI0067");
        // Pulses the glow between full and 0.3 alpha every 0.35 s until PetDisable stops it by
        // name.
        while (true) {
            Util_zh.AlphaTo(petLightAni.gameObject, 1, 0.3f, 0.35f);
            yield return new WaitForSeconds(0.35f);
            Util_zh.AlphaTo(petLightAni.gameObject, 0.3f, 1, 0.35f);
            yield return new WaitForSeconds(0.35f);
        }
    }

    int ReleasePetIndex = 0;
    int ReleasePetSkillIndex = 0;
    public GameObject releaseHint;
    public tk2dSprite hintSprite;
    public void ReleasePet() {
        StartCoroutine("playPetSkillEffect");
        PetSprite.SetSprite(string.Format("PetMainSkill_{0}", mountNum));
        PetSprite.scale = Vector3.one * 0.8f;

        // Uses ReleasePetIndex as last read in PetEnergyFull.
        if (ReleasePetIndex < 3) {
            releaseHint.SetActive(false);

            ReleasePetIndex++;
            PlayerPrefs.SetInt("ReleasePetIndex", ReleasePetIndex);
        }

        // The skill hint then shows until the skill has been used four times. ReleasePetSkill
        // reads the count loaded here, so ReleasePet must run before it.
        ReleasePetSkillIndex = PlayerPrefs.GetInt("ReleasePetSkillIndex", 0);
        if (ReleasePetSkillIndex < 4) {
            StopCoroutine("ShowReleasePetHint");
            StartCoroutine("ShowReleasePetHint", 1);
        }
    }

    IEnumerator ShowReleasePetHint(int type) {
        if (type == 0) {
            yield return new WaitForSeconds(0.2f);
        }
        else if (type == 1) {
            yield return new WaitForSeconds(0.3f);
        }

        releaseHint.SetActive(true);
        // Type 0 comes from PetEnergyFull and type 1 from ReleasePet, and the sprite name is built
        // from the type.
        hintSprite.SetSprite("petHint_" + type);
    }

    public void ReleasePetSkill() {
        PetDisable();
        if (ReleasePetSkillIndex < 4) {
            StopCoroutine("ShowReleasePetHint");
            releaseHint.SetActive(false);

            ReleasePetSkillIndex++;
            PlayerPrefs.SetInt("ReleasePetSkillIndex", ReleasePetSkillIndex);
        }
    }
}
