using UnityEngine;
using System.Collections;

/// <summary>
/// 角色碎片: the pooled rag doll a racer turns into when it dies. Its body parts are the children
/// with a Rigidbody (one of them "Head"); Initialize dresses it like the racer and puts the parts
/// back together, and the death styles throw the parts about. It goes back to its pool after
/// LIFE_TIME seconds.
/// </summary>
public class CharacterRagdoll : MonoBehaviour
{
    public ClothID clothID;
    public FaceAccessoryID faceAccessoryID;
    public HeadAccessoryID headAccessoryID;

    private const float LIFE_TIME = 3f;

    private Vector3[] partPositions;
    private Quaternion[] partRotations;

    void Awake()
    {
        // The parts' places in the whole body, to put them back on reuse.
        partPositions = new Vector3[transform.childCount];
        partRotations = new Quaternion[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            partPositions[i] = transform.GetChild(i).localPosition;
            partRotations[i] = transform.GetChild(i).localRotation;
        }
    }

    /// <summary>
    /// 初始化: the parts back in place and at rest, the outfit shown, and the return to the pool
    /// timed from now.
    /// </summary>
    public void Initialize()
    {
        for (int i = 0; i < transform.childCount && i < partPositions.Length; i++)
        {
            Transform part = transform.GetChild(i);
            part.localPosition = partPositions[i];
            part.localRotation = partRotations[i];
            Rigidbody body = part.GetComponent<Rigidbody>();
            if (body != null)
            {
                body.velocity = Vector3.zero;
                body.angularVelocity = Vector3.zero;
            }
        }
        Dress("Body", clothID.ToString());
        Dress("Head", headAccessoryID.ToString());
        Dress("Face", faceAccessoryID.ToString());
        StopCoroutine("WaitRecycle");
        StartCoroutine("WaitRecycle");
    }

    /// <summary>
    /// 爆开: blood at the body (offset) and count parts flung with the velocity, each part's share a
    /// little different; force scales it all.
    /// </summary>
    public void ExplodeRagdollWithVelocity(string bloodEffect, int count, Vector2 velocity, float force, Vector3 offset)
    {
        Transform blood = MonoSingleton<AssembleModel>.Instance.Spawner(bloodEffect, transform.position + offset, Quaternion.identity, string.Empty, "prefabs");
        if (blood != null)
        {
            blood.parent = transform;
        }
        int flung = 0;
        for (int i = 0; i < transform.childCount && flung < count; i++)
        {
            Rigidbody body = transform.GetChild(i).GetComponent<Rigidbody>();
            if (body == null)
            {
                continue;
            }
            Vector3 spread = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(0f, 1f), 0);
            body.velocity = (new Vector3(velocity.x, velocity.y, 0) + spread) * force;
            flung++;
        }
    }

    /// <summary>
    /// 空中翻滚: the whole body thrown spinning.
    /// </summary>
    public void FlipInAir(Vector2 velocity)
    {
        Throw(velocity, 360f);
    }

    /// <summary>
    /// 绊倒: the body trips where it stands.
    /// </summary>
    public void TrippedUp(Vector2 velocity)
    {
        Throw(velocity, 90f);
    }

    /// <summary>
    /// 弹开: the body knocked back in one piece.
    /// </summary>
    public void Repelled(Vector2 velocity)
    {
        Throw(velocity, 0f);
    }

    /// <summary>
    /// 直接回收: nothing is left to show (burnt up); the rag doll goes back to its pool at once.
    /// </summary>
    public void ReEnqueueHelper()
    {
        StopCoroutine("WaitRecycle");
        this.Recycle();
    }

    private void Throw(Vector2 velocity, float spin)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Rigidbody body = transform.GetChild(i).GetComponent<Rigidbody>();
            if (body != null)
            {
                body.velocity = new Vector3(velocity.x, velocity.y, 0);
                body.angularVelocity = new Vector3(0, 0, spin * Mathf.Deg2Rad);
            }
        }
    }

    /// <summary>
    /// The part's sprite follows the outfit, when the part has one.
    /// </summary>
    private void Dress(string partName, string outfit)
    {
        Transform part = transform.FindChild(partName);
        if (part == null)
        {
            return;
        }
        tk2dSprite sprite = part.GetComponent<tk2dSprite>();
        if (sprite != null)
        {
            sprite.SetSprite(partName + "_" + outfit);
        }
    }

    IEnumerator WaitRecycle()
    {
        yield return new WaitForSeconds(LIFE_TIME);
        this.Recycle();
    }
}
