using UnityEngine;

/// <summary>
/// 针刺种子: a thorn seed dropped by a racer's thorn armour ("ThornsArmor" tag). A racer running
/// into it dies by the nail, counted as Releaser's kill; it withers after lastTime seconds.
/// </summary>
public class ThornsArmor_seed : MonoBehaviour
{
    public Transform Releaser;      //释放者
    public float lastTime = 10f;    //存在时间

    void Start()
    {
        Destroy(gameObject, lastTime);
    }
}
