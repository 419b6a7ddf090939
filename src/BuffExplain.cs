using UnityEngine;

/// <summary>
/// 沉默说明: shown over the local racer when it is silenced; its three lines count down how long
/// the second jump, the first jump and the skill stay locked, and it goes when the last is free.
/// The lines are the TextMesh children "Jump2", "Jump1" and "Skill1" when the prefab has them.
/// </summary>
public class BuffExplain : MonoBehaviour
{
    public float jump1Time;
    public float jump2Time;
    public float skill1Time;

    private TextMesh jump1Text;
    private TextMesh jump2Text;
    private TextMesh skill1Text;
    private float passTime;

    void Start()
    {
        jump1Text = FindText("Jump1");
        jump2Text = FindText("Jump2");
        skill1Text = FindText("Skill1");
        passTime = 0;
    }

    void Update()
    {
        passTime += Time.deltaTime;
        ShowTime(jump1Text, jump1Time);
        ShowTime(jump2Text, jump2Time);
        ShowTime(skill1Text, skill1Time);
        if (passTime >= Mathf.Max(jump1Time, Mathf.Max(jump2Time, skill1Time)))
        {
            Destroy(gameObject);
        }
    }

    private TextMesh FindText(string childName)
    {
        Transform child = transform.FindChild(childName);
        return child != null ? child.GetComponent<TextMesh>() : null;
    }

    private void ShowTime(TextMesh text, float time)
    {
        if (text != null)
        {
            text.text = Mathf.Max(0f, time - passTime).ToString("F1");
        }
    }
}
