/*
 * Reports to the Character two levels up, found in Start, through HeadDeal whenever this head
 * collider enters an object tagged "earth".
 */
using UnityEngine;

public class CharacterHead : MonoBehaviour {
    Character character;

    public CharacterHead()
    {
    }

	// Use this for initialization
	void Start () {
        character = transform.parent.parent.GetComponent<Character>();
	}

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("earth"))
        {
            character.HeadDeal();
        }
    }
}
