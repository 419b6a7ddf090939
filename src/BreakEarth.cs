/*
 * When an object tagged "character" enters this trigger, the parent object is destroyed; with type
 * up, the character first gets a short jump.
 */
using UnityEngine;

public class BreakEarth : MonoBehaviour 
{
 
    public enum TriggerType
    {
        up,
        donw
    }
    public TriggerType type = BreakEarth.TriggerType.donw;


    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag("character"))
        {
            if (type == TriggerType.up)
            {
                collider.GetComponent<Character>().ShortJump();
            }
            GameObject.Destroy(transform.parent.gameObject);
        }
    }


}
