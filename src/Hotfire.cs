/*
 * A turret that mounts on the caster, unfolds its weapons, fires a stream of bullets from two guns
 * and a timed salvo of missiles, then folds up and destroys itself. Start reads the missile count
 * and a second value, stored in attribute_1, from the skill table at the caster's Hotfire level.
 * It then starts WaitWeapon, which opens the weapons and hands over to WaitRelease. The two
 * PlayGunAnim loops run until WaitRelease stops them. If the caster's death event fires first,
 * DestroyEvent removes the turret and spawns an effect in its place.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using tk2dRuntime.TileMap;


public class Hotfire : SkillManager
{
    public List<Vector3> pos;
    public List<float> angle;
    Character character;
    private GameObject missile;
    private GameObject bullet;
    /// <summary>
    /// weapon_1 holds every opened weapon so WaitRelease can fold them all; weapon holds only the
    /// mortars.
    /// </summary>
    private List<GameObject> weapon = new List<GameObject>();
    private List<GameObject> weapon_1 = new List<GameObject>();
    private int num = 2;
    public tk2dSprite fire_1;
    public tk2dSprite fire_2;
    private int level;
    public ParticleSystem [] MissileFireEffect;

    void Start()
    {
        missile = Resources.Load("Prefab/Chip/Hotfire/HotfireMissile") as GameObject;
        bullet = Resources.Load("Prefab/Chip/Hotfire/HotfireBullet") as GameObject;

        level = conjure.GetComponent<CharacterAttribute>().skillLevels[5];
        // Clamping to 1..50 keeps the level - 1 index within 0..49.
        level = Mathf.Clamp(level, 1, 50);
        skillParam = Singleton<LoadingResources>.Instance.skillData[SkillName.Hotfire].skilldata[level - 1].skillAttribute;
        // Parameter 0 is the number of missiles WaitRelease fires.
        num = int.Parse(skillParam[0]);
        Debug.Log("hotfire num : " +num);
        attribute_1 = int.Parse(skillParam[1]);


        CacheTransform.parent = conjure;
        CacheTransform.localPosition = new Vector3(-0.4f, 1.15f, 0.1f);
        StartCoroutine("WaitWeapon");
        // The matching removal in OnDisable keeps this subscription from outliving the turret.
        CacheCharacter.DestoryEvent += new Character.DeathAfter(DestroyEvent);
        for (int i = 0; i < MissileFireEffect.Length; i++)
        {
            MissileFireEffect[i].Stop();
        }
    }

    void OnDisable()
    {
        CacheCharacter.DestoryEvent -= new Character.DeathAfter(DestroyEvent);
    }

    private void DestroyEvent()
    {
        CacheTransform.parent = null;
        MonoSingleton<AssembleModel>.Instance.Spawner("HotfireMEffect", CacheTransform.position, Quaternion.identity, string.Empty, "prefabs");
        Destroy(CacheGameObject);
    }

    private IEnumerator WaitWeapon()
    {
        iTween.ScaleTo(CacheGameObject, iTween.Hash("x", 2f, "y", 2f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        iTween.RotateAdd(CacheGameObject, iTween.Hash("z", 720f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(1f);
        // Weapons open in three pairs 0.1 seconds apart, each growing in through WaitOnTurn.
        GameObject gun_1 = CacheTransform.FindChild("Gun_1").gameObject;
        StartCoroutine("WaitOnTurn", gun_1);
        weapon_1.Add(gun_1);
        GameObject gun_2 = CacheTransform.FindChild("Gun_2").gameObject;
        StartCoroutine("WaitOnTurn", gun_2);
        weapon_1.Add(gun_2);
        yield return new WaitForSeconds(0.1f);
        GameObject mor_1 = CacheTransform.FindChild("Mortar_1").gameObject;
        StartCoroutine("WaitOnTurn", mor_1);
        weapon.Add(mor_1);
        weapon_1.Add(mor_1);
        GameObject mor_2 = CacheTransform.FindChild("Mortar_2").gameObject;
        StartCoroutine("WaitOnTurn", mor_2);
        weapon.Add(mor_2);
        weapon_1.Add(mor_2);
        yield return new WaitForSeconds(0.1f);
        GameObject box_1 = CacheTransform.FindChild("BoxGun_1").gameObject;
        StartCoroutine("WaitOnTurn", box_1);
        weapon_1.Add(box_1);
        GameObject box_2 = CacheTransform.FindChild("BoxGun_2").gameObject;
        StartCoroutine("WaitOnTurn", box_2);
        weapon_1.Add(box_2);
        // Two independent firing loops, one per gun, start once all weapons are out.
        StartCoroutine("PlayGunAnim", gun_1.GetComponent<tk2dSprite>());
        StartCoroutine("PlayGunAnim", gun_2.GetComponent<tk2dSprite>());

        yield return new WaitForSeconds(0.5f);
        StartCoroutine("WaitRelease");
    }

    private IEnumerator WaitOnTurn(GameObject wp)
    {
        wp.SetActive(true);
        tk2dSprite sprite = wp.GetComponent<tk2dSprite>();
        // Grows by 0.2 per frame until full size; from a scale of 0 that takes about five frames.
        while (sprite.scale.x < 1)
        {
            sprite.scale += new Vector3(0.2f, 0.2f, 0);
            yield return 0;
        }
    }

    private IEnumerator PlayGunAnim(tk2dSprite sprite)
    {
        SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Gun"], transform.position, 1f, false);
        Transform g = MonoSingleton<AssembleModel>.Instance.Spawner("HotfireBullet", Vector3.zero, Quaternion.identity, string.Empty, "prefabs");
        g.parent = CacheTransform;
        SkillManager SM = g.GetComponent<SkillManager>();
        SM.Init(conjure, null, skillParam);
        SM.conjure = conjure;
        SM.attribute_1 = 50;
        // The gun's side picks the muzzle: a gun right of centre uses pos[1] and angle[1] and sets
        // attribute_2 to 1; otherwise it uses pos[2], angle[2] and 0.
        if (sprite.transform.localPosition.x > 0)
        {
            SM.attribute_2 = 1;
            g.transform.localPosition = pos[1];
            g.transform.eulerAngles = new Vector3(0, 0, angle[1]);
        }
        else
        {
            SM.attribute_2 = 0;
            g.transform.localPosition = pos[2];
            g.transform.eulerAngles = new Vector3(0, 0, angle[2]);
        }
        SM.Fire();
        // Both flash sprites are shown for 0.04 seconds, then hidden again.
        fire_1.scale = new Vector3(1, 1, 1);
        fire_2.scale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(0.04f); ;
        fire_1.scale = new Vector3(0, 0, 1);
        fire_2.scale = new Vector3(0, 0, 1);
        sprite.SetSprite("3");
        yield return new WaitForSeconds(0.04f); ;
        sprite.SetSprite("2");
        // Restarting itself by name makes this a loop of roughly 0.08 seconds per shot that runs
        // until StopCoroutine("PlayGunAnim") in WaitRelease or the object is destroyed.
        StartCoroutine("PlayGunAnim", sprite);
    }

    private IEnumerator WaitOnClose(GameObject wp)
    {
        tk2dSprite sprite = wp.GetComponent<tk2dSprite>();
        while (sprite.scale.x > 0)
        {
            sprite.scale -= new Vector3(0.2f, 0.2f, 0);
            yield return 0;
        }
        wp.SetActive(false);
    }

    /// <summary>
    /// Flashes a child by growing it 0.2 per frame to full size, then shrinking it 0.25 per frame.
    /// </summary>
    private IEnumerator WaitTurn(GameObject wp)
    {
        tk2dSprite sprite = wp.GetComponent<tk2dSprite>();
        while (sprite.scale.x < 1)
        {
            sprite.scale += new Vector3(0.2f, 0.2f, 0);
            yield return 0;
        }
        while (sprite.scale.x > 0)
        {
            sprite.scale -= new Vector3(0.25f, 0.25f, 0);
            yield return 0;
        }
    }

    private IEnumerator WaitRelease()
    {
        // Fires one missile per half second while counting num down; with num = 3 it calls
        // OpenFire(3), OpenFire(2), then OpenFire(1).
        while (num > 0)
        {
            OpenFire(num);
            num--;
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(0.4f);
        fire_1.gameObject.SetActive(false);
        fire_2.gameObject.SetActive(false);
        StopCoroutine("PlayGunAnim");
        for (int i = 0; i < weapon_1.Count; i++)
        {
            StartCoroutine("WaitOnClose", weapon_1[i]);
        }
        yield return new WaitForSeconds(0.2f);
        // The fold-up takes about one second in all: a 0.4 second pause, then the weapons shrink,
        // a 360 degree spin and a scale to zero, each 0.2 seconds apart, before the destroy.
        iTween.RotateAdd(CacheGameObject, iTween.Hash("z", 360, "time", 0.2f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleTo(CacheGameObject, iTween.Hash("x", 0, "y", 0, "time", 0.15f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.2f);
        Destroy(CacheGameObject);
    }

    private void OpenFire(int i)
    {
        SoundManager.intance.Play3DAudioClip(ResourceLoading.GetInstance().audioClip["Rocket"], transform.position, 1f, false);
        Transform re = MonoSingleton<AssembleModel>.Instance.Spawner("HotfireMissile", Vector3.zero, Quaternion.identity, string.Empty, "prefabs");
        re.parent = CacheTransform;
        // i % 2 alternates launchers. Odd i uses effect 1, pos[2], angle[2] and child Bullet2, and
        // even i uses effect 0, pos[1], angle[1] and Bullet1. pos and angle therefore need at
        // least three entries, and MissileFireEffect needs two.
        MissileFireEffect[i % 2].Play();
        SkillManager SM = re.GetComponent<SkillManager>();
        SM.conjure = conjure;
        SM.attribute_1 = attribute_1;
        // num still equals i here because WaitRelease decrements it after this call.
        SM.attribute_2 = num;
        re.transform.localPosition = pos[i % 2 + 1];
        re.transform.eulerAngles = new Vector3(0, 0, angle[i % 2 + 1]);
        SM.Init(conjure, null, skillParam);
        SM.Fire();
        StartCoroutine("WaitTurn", CacheTransform.FindChild("Bullet"+(i%2+1).ToString()).gameObject);
    }

    /// <summary>
    /// Recoil: drops the weapon 0.3 and scales it to 1.2 in 0.05 seconds, then eases it back over
    /// 0.15 seconds.
    /// </summary>
    private IEnumerator WaitFire(GameObject wea)
    {
        iTween.MoveAdd(wea, iTween.Hash("y", -0.3f, "time", 0.05f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(wea, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.05f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.05f);
        iTween.MoveAdd(wea, iTween.Hash("y", 0.3f, "time", 0.15f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(wea, iTween.Hash("x", 1f, "y", 1f, "time", 0.15f, "easetype", iTween.EaseType.linear));
    }

}
