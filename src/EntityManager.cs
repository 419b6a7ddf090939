using System.Collections.Generic;

/// <summary>
/// Registry of the live game entities, filed by their ID. Racers register once their state machine
/// exists and clear the registry when they are destroyed.
/// </summary>
public class EntityManager
{
    private static EntityManager instance;

    public static EntityManager Instance()
    {
        if (instance == null)
        {
            instance = new EntityManager();
        }
        return instance;
    }

    private Dictionary<int, BaseGameEntity> entityMap = new Dictionary<int, BaseGameEntity>();

    /// <summary>
    /// Files the entity under its ID; an entity registered again under the same ID replaces the
    /// old one.
    /// </summary>
    public void RegisterEntity(BaseGameEntity entity)
    {
        entityMap[entity.GetID()] = entity;
    }

    public void RemoveAllEntity()
    {
        entityMap.Clear();
    }
}
