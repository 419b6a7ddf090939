using UnityEngine;

public class AlpacaAttack : MonoBehaviour
{
    private float           time ;
    public  Transform       conjure;
    public  float           mountAttackTime;

    // Use this for initialization
    void Start()
    {
        // The extra 0.1 s keeps the hit area alive slightly past the attack coroutine's own wait.
        time = mountAttackTime + 0.1f;
    }

    void OnEnable()
    {
        time = mountAttackTime + 0.1f;
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            this.gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        // Any other racer touching the area is knocked off screen; the mount's own rider is
        // excluded.
        if (collision.gameObject.CompareTag("character") && collision.transform != conjure)
        {
            collision.GetComponent<Character>().DeathEvent(DeathStyle.OutScreen, conjure, SkillName.Mount, 1.5f, 0);
        }
    }
}
