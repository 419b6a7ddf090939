/*
 * Fetches the shared TestModel from ModelMgr and listens for its value updates. Each left mouse
 * click raises xp, and the handler reacts only to the "xp" key by logging the change.
 */
using UnityEngine;


public class ModelMgrTest :MonoBehaviour
{
    TestModel test;
	void Start ()
    {
        test = ModelMgr.GetInstance().GetModel<TestModel>();
        test.ValueUpdateEvent+=OnValueUpdateEventArgs;
	}

     void OnValueUpdateEventArgs(object obj,ValueUpdateEventArgs v)
    {
        if(v.key=="xp")
        {
            Change((int)v.oldValue,(int)v.newValue);
        }
    }
     void Change(int oldValue,int newValue)
    {
        Debuger.Log("change");
    }
	void Update ()
    {
        if(Input.GetMouseButtonDown(0))
        {
            test.xp++;
        }
	}

  
}
