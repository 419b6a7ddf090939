/*
 * A grappling hook that extends a chain from the caster, then pulls back and removes itself.
 * WaitProduce runs once per frame, changing length by variable, and Update turns length into the
 * chain sprite's width and the hook's local x. GoBack runs when the maximum length is passed or
 * when the hook's collider calls it. It flips variable negative, so the chain shrinks until it is
 * 10 or shorter and the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using tk2dRuntime.TileMap;
using System.Collections.Generic;


public class Machinehook : SkillManager
{

    private tk2dTiledSprite tiledChain;
    private Vector2 hookLen = new Vector2(0, 40);
    private Vector3 hookLPos = new Vector3(0, -0.5f, 0.1f);
    private Transform chain;

    private float length;//链条长度
    private float pos;
    private Transform hook;
    private int level;
    private GameObject sphere;
    private List<GameObject> spheres = new List<GameObject>();
    private float hookLength;
    private float variable = 30;

    void Start()
    {
        CacheTransform.parent = conjure;
        CacheTransform.localPosition = new Vector3(-16, -0.5f, 0.1f);
        chain = CacheTransform.FindChild("Chain");
        hook = chain.FindChild("Hook");
        tiledChain = chain.FindChild("TiledChain").GetComponent<tk2dTiledSprite>();
        hook.GetComponent<MachinehookCollider>().conjure = conjure;
        hook.GetComponent<MachinehookCollider>().hook = this;
        
        level = conjure.GetComponent<CharacterAttribute>().skillLevels[3];
        level = Mathf.Clamp(level, 1, 50);
        skillParam = Singleton<LoadingResources>.Instance.skillData[SkillName.Machinehook].skilldata[level - 1].skillAttribute;
        // For example, a table value of 6 gives a maximum length of 300.
        hookLength = float.Parse(skillParam[0]) * 50;
        hook.GetComponent<MachinehookCollider>().level = level;

        

        pos = 0.1f;
        StartCoroutine("WaitProduce");
        CacheCharacter.AnimOfReleseSkill(SkillName.Machinehook);
    }

    void Update()
    {
        hookLen.x = length;
        tiledChain.dimensions = hookLen;
        // Local x is 0.03 * length - 16, so a length of 300 puts the hook at -7.
        hookLPos.x = 3 * pos - 16;
        CacheTransform.localPosition = hookLPos;
    }

    private IEnumerator WaitProduce()
    {
        yield return 0;
        length += variable;
        pos = 0.01f * length;
        if (length > hookLength)
        {
            GoBack();
        }
        if (length > 10)
        {
            StartCoroutine("WaitProduce");
        }
        else
        {
            Destroy(CacheGameObject);
        }
    }

    private IEnumerator AddSphere()
    {
        yield return new WaitForSeconds(0.02f);
        GameObject s = Instantiate(sphere) as GameObject;
        s.transform.parent = transform;
        s.transform.localPosition = new Vector3(5, 0.2f, -0.15f);
        spheres.Add(s);
    }

    public void GoBack()
    {
        // A negative variable means retraction has already begun, so later calls do nothing.
        if (variable < 0)
        {
            return;
        }
        hook.gameObject.collider.enabled = false;
        variable *= -1;
        // With hookLength 300 the step becomes -30 - 15 = -45. A chain extended to 330 then
        // shrinks to 15 after seven frames, and the object is destroyed on the eighth.
        variable -= hookLength / 20;

        for (int i = 0; i < spheres.Count; i++)
        {
            spheres[i].transform.parent = null;
        }
    }

}
