/*
 * Runs the name-picking step of the guide. A prefab loaded on first access shows a text field with
 * a random placeholder name, a button that rerolls it and a confirm button. Confirm validates
 * typed input through a chain of checks, and any failed check shows a hint and stops. With nothing
 * typed, the placeholder is taken as the name. A valid name goes to the header bar and to
 * AccountInformation, and the panel destroys itself 0.3 s later after completing the guide step,
 * so the next Instance access loads a fresh copy.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public class GetPlayerName : MonoBehaviour {
    public GameObject GetNameObj;
    public tk2dUIItem RandomNameBtn, ConfirmBtn;
    public UITextInput_zh textInput;

    string[] nameArray;

    private static GetPlayerName instance;
    public static GetPlayerName Instance {
        get {
            if (instance == null) {
                // The panel is loaded from Resources on first use, not looked up in the scene.
                GameObject go = GameObject.Instantiate(Resources.Load("Guide/GetPlayerName")) as GameObject;
                instance = go.GetComponent<GetPlayerName>();
            }
            return instance;
        }
    }

    void OnEnable() {
        RandomNameBtn.OnClickUIItem += OnClick;
        ConfirmBtn.OnClickUIItem += OnClick;
    }

    void OnDisable() {
        RandomNameBtn.OnClickUIItem -= OnClick;
        ConfirmBtn.OnClickUIItem -= OnClick;
    }

    void Start() {
        if (GlobalData.isTVMode) {
            CreateBtnLinkForTV();
        }
    }

    void CreateBtnLinkForTV() {
        // Wires TV remote navigation for scene 19 of TVCtrl_UI: slot 0 is the text field, slot 1
        // the random button and slot 2 the confirm button, and the direction links set the moves
        // between them.
        TVCtrl_UI.instance.scenesArr[19].btnArr[0].keyBtn = textInput.selectionBtn;
        TVCtrl_UI.instance.scenesArr[19].btnArr[1].keyBtn = RandomNameBtn;
        TVCtrl_UI.instance.scenesArr[19].btnArr[2].keyBtn = ConfirmBtn;

        TVCtrl_UI.instance.scenesArr[19].btnArr[0].downBtn = ConfirmBtn;
        TVCtrl_UI.instance.scenesArr[19].btnArr[1].downBtn = ConfirmBtn;

        TVCtrl_UI.instance.scenesArr[19].btnArr[0].rightBtn = RandomNameBtn;
        TVCtrl_UI.instance.scenesArr[19].btnArr[1].leftBtn = textInput.selectionBtn;
        TVCtrl_UI.instance.scenesArr[19].btnArr[2].upBtn = textInput.selectionBtn;

        TVCtrl_UI.instance.scenesArr[19].btnArr[2].leftBtn = textInput.selectionBtn;
        TVCtrl_UI.instance.scenesArr[19].btnArr[2].rightBtn = RandomNameBtn;
    }

    public void ShowGetName() {
        OpenPanel();
        textInput.inputLabel.text = string.Empty;
        string randName = RandomName();
        // The random name is shown only as placeholder text, and it becomes the name only if the
        // player confirms without typing.
        textInput.emptyDisplayText = randName;
        textInput.emptyDisplayLabel.text = randName;

        if (GlobalData.isTVMode) {
            TVCtrl_UI.instance.EndGuide();
            TVCtrl_UI.instance.SwitchScene(19);
        }
    }

    public void OpenPanel() {
        this.transform.localPosition = Vector3.zero;
        GetNameObj.transform.localPosition = -Vector3.forward * 3.2f;
    }

    void ClosePanel() {
        if (GlobalData.isTVMode) {
            TVCtrl_UI.instance.StartGuide();
        }

        StartCoroutine("WaitForDestroy");
    }

    IEnumerator WaitForDestroy() {
        yield return new WaitForSeconds(0.3f);
        GuideInUICtrl.Instance.CompleteStep(true);
        Destroy(this.gameObject);
    }

    void OnClick(tk2dUIItem btn) {
        if (btn == RandomNameBtn) {
            textInput.inputLabel.text = string.Empty;
            textInput.Text = string.Empty;
            string randName = RandomName();
            textInput.emptyDisplayText = randName;
            textInput.emptyDisplayLabel.text = randName;

        }
        else if (btn == ConfirmBtn) {
            string playerName = string.Empty;
            if (textInput.inputLabel.text != string.Empty) {
                string inputName = textInput.inputLabel.text;
                // Allows only CJK ideographs from U+4E00 to U+9FA5, ASCII letters, digits and
                // underscores.
                if (!Regex.IsMatch(inputName, "^[\u4e00-\u9fa5_a-zA-Z0-9]+$")) {
                    Debuger.Log("中文，英文字母和数字及下划线");
                    UIHintManager.instance.CreateHint("中文，英文字母和数字及下划线!", new Vector3(0, 1.65f, -5), Space.Self);
                    return;
                }

                // This is a weighted length: each ideograph counts 2 and every other character
                // counts 1, and the total must be from 2 to 14. For example, "ab" plus one
                // ideograph gives 4, while eight ideographs give 16 and are rejected.
                char[] chs = inputName.ToCharArray();
                int length = 0;
                for (int i = 0; i < chs.Length; i++) {
                    if (chs[i] >= 0x4E00 && chs[i] < 0x9FBB)
                        length += 2;
                    else
                        length++;
                }
                if (length > 14 || length < 2) {
                    Debuger.Log("只能在2-14个字符之间!");
                    UIHintManager.instance.CreateHint("只能在2-14个字符之间!", new Vector3(0, 1.65f, -5), Space.Self);
                    return;
                }
                if (!Regex.IsMatch(inputName, "^(?!_)(?!.*?_$)[a-zA-Z0-9_\u4e00-\u9fa5]+$")) {
                    Debuger.Log("不得以下划线开着或结尾");
                    UIHintManager.instance.CreateHint("不得以下划线开着或结尾!", new Vector3(0, 1.65f, -5), Space.Self);
                    return;
                }
                // The first character is tested on its own, so a name like "9abc" is refused.
                string firstStr = inputName.Substring(0, 1);
                if (Regex.IsMatch(firstStr, "^[0-9]\\d*$")) {
                    Debuger.Log("不得以数字开头");
                    UIHintManager.instance.CreateHint("不得以数字开头!", new Vector3(0, 1.65f, -5), Space.Self);
                    return;
                }
                if (GlobalData.HasIllegalWord(inputName)) {
                    Debuger.Log("检测到敏感词汇!");
                    UIHintManager.instance.CreateHint("检测到敏感词汇!", new Vector3(0, 1.65f, -5), Space.Self);
                    return;
                }
                playerName = textInput.inputLabel.text;
            }
            else {
                // When nothing is typed, the random placeholder becomes the name.
                playerName = textInput.emptyDisplayLabel.text;
            }

            UpBarManager.instance.PlayerNameText.text = playerName;
            // ClosePanel only schedules the destruction, so SetPlayerName still runs on the live
            // object.
            ClosePanel();
            AccountInformation.Instance.SetPlayerName(playerName);
        }
    }

    string RandomName() {
        if (nameArray == null) {
            // The lines of the PlayerName text asset are loaded once and cached, and each call
            // picks one of them at random.
            nameArray = (Resources.Load("Data/PlayerName") as TextAsset).text.Split('\n');
        }
        return nameArray[UnityEngine.Random.Range(0, nameArray.Length)];
    }
}
