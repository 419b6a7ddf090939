using UnityEngine;

public class Bear : MonoBehaviour
{
    private float           time ;
    public  Transform       conjure;
    public  float           mountAttackTime;

    void OnEnable()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("character") && collision.transform != conjure)
        {
            // A racer touching the bear is caught; the rider itself is excluded.
            collision.GetComponent<Character>().DeathEvent(DeathStyle.Catch, conjure, SkillName.Mount, 0, 0);
        }
    }
}
