/*
 * Overrides the character animation hooks so that running, jumping and the hearted state each play
 * a tied animation on the object's CharacterAnimation component. All the flag and style arguments
 * are ignored.
 */
using UnityEngine;
public class CharacterTiedAnim : CharacterAnim
{
    public override void SetToRunAnimation(GameObject value, bool isStarRun, bool isSoftfall)
    {
        value.GetComponent<CharacterAnimation>().SetAniamtionToTiedRun();
    }
    public override void SetToJumpAnimation(GameObject value, bool isJumpSecond)
    {
        value.GetComponent<CharacterAnimation>().SetAniamtionToTiedJump();
    }
    public override void SetToHeartedAnimation(GameObject value, HeartStyle heartStyle)
    {
        value.GetComponent<CharacterAnimation>().SetAniamtionToTiedRun();
    }
}
