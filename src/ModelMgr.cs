using System;
using System.Collections.Generic;

/// <summary>
/// 数据模型管理. Keeps one model of each type (RoleDataMoleMgr, TestModel), made on first use, so every
/// screen that asks for a model listens to the same one.
/// </summary>
public class ModelMgr
{
    private static ModelMgr instance;

    private Dictionary<Type, BaseModel> models = new Dictionary<Type, BaseModel>();

    public static ModelMgr GetInstance()
    {
        if (instance == null)
        {
            instance = new ModelMgr();
        }
        return instance;
    }

    /// <summary>
    /// The model of type T, made the first time it is asked for.
    /// </summary>
    public T GetModel<T>() where T : BaseModel, new()
    {
        BaseModel model;
        if (!models.TryGetValue(typeof(T), out model))
        {
            model = new T();
            models.Add(typeof(T), model);
        }
        return (T)model;
    }
}
