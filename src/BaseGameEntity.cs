using UnityEngine;

/// <summary>
/// Base of every entity driven by a state machine (Character). It keeps the entity's ID, caches
/// its transform and game object, and receives telegrams.
/// </summary>
public abstract class BaseGameEntity : MonoBehaviour
{
    /// <summary>ID of an entity that has none (before SetID, or after IDCancle).</summary>
    private const int NoID = -1;

    private int entityID = NoID;

    /// <summary>The entity's ID, as given to SetID; EntityManager files the entity under it.</summary>
    public int GetID()
    {
        return entityID;
    }

    /// <summary>Gives the entity its ID (the racer's characterID).</summary>
    public void SetID(int value)
    {
        entityID = value;
    }

    /// <summary>Takes the ID back when the entity is destroyed.</summary>
    public void IDCancle()
    {
        entityID = NoID;
    }

    #region PropertyOptimization
    private Transform mTransform;
    public Transform CacheTransform
    {
        get
        {
            if (mTransform == null)
            {
                mTransform = transform;
            }
            return mTransform;
        }
    }

    private GameObject mGameObject;
    public GameObject CacheGameObject
    {
        get
        {
            if (mGameObject == null)
            {
                mGameObject = gameObject;
            }
            return mGameObject;
        }
    }
    #endregion

    /// <summary>Returns true when the entity handled the message.</summary>
    public abstract bool HandleMessage(Telegram telegram);
}
