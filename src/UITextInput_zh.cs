using UnityEngine;

/// <summary>
/// Text input field in the manner of tk2dUITextInput: the typed text shows in a TextMesh (the
/// profile's PersonalSignatureText is the signature input's), the hint in an EasyFont label.
/// Pressing selectionBtn gives the field the focus and pressing it again takes it away; losing
/// the focus raises InputDeselectedEvt with the field's object. The typed text is Text (at most
/// maxCharacterLength characters) and shows in inputLabel; while the field is empty and not
/// focused, emptyDisplayLabel shows the hint instead.
/// </summary>
public class UITextInput_zh : MonoBehaviour
{
    public delegate void InputDeselectedHandler(GameObject inputObj);
    public static event InputDeselectedHandler InputDeselectedEvt;

    public tk2dUIItem selectionBtn;
    public TextMesh inputLabel;
    public EasyFontTextMesh emptyDisplayLabel;
    public string emptyDisplayText;
    public int maxCharacterLength = 30;

    private string text = string.Empty;
    private bool isSelected = false;

    public string Text
    {
        get { return text; }
        set
        {
            text = value == null ? string.Empty : value;
            if (maxCharacterLength > 0 && text.Length > maxCharacterLength)
            {
                text = text.Substring(0, maxCharacterLength);
            }
            FormatText();
        }
    }

    void Awake()
    {
        if (!string.IsNullOrEmpty(emptyDisplayText))
        {
            emptyDisplayLabel.text = emptyDisplayText;
        }
        FormatText();
    }

    void OnEnable()
    {
        selectionBtn.OnClick += InputSelected;
    }

    void OnDisable()
    {
        selectionBtn.OnClick -= InputSelected;
        if (isSelected)
        {
            SetSelected(false);
        }
    }

    private void InputSelected()
    {
        SetSelected(!isSelected);
    }

    private void SetSelected(bool selected)
    {
        isSelected = selected;
        FormatText();
        if (!selected && InputDeselectedEvt != null)
        {
            InputDeselectedEvt(gameObject);
        }
    }

    private void FormatText()
    {
        inputLabel.text = text;
        emptyDisplayLabel.gameObject.SetActive(text == string.Empty && !isSelected);
    }
}
