using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源加载. The race's sound clips, its one-off effects and the exhaust effects of the costume
/// table, loaded from Resources by name when first asked for (the guide race can come before the
/// lobby) and again by Setup. Sound clips come from "Audio/" + name, effects from "Effect/" + name
/// and exhausts from "ExhaustAccessoryID/" + the id's name; where the art is missing a blank
/// placeholder of the same name stands in.
/// </summary>
public class ResourceLoading
{
    private static ResourceLoading instance;

    // Every clip the race plays, by the name it is asked for.
    private static readonly string[] audioClipNames =
    {
        "AlpacaRoar", "BearRoar", "BeepSound", "Boom_1", "Boom_2", "Boom_3", "Boomerang", "Brick",
        "CarAttack", "CharacterJump", "CudgelDown", "DuronBoring", "DuronBoring_Attack", "Electrocution",
        "GetProp", "GetStar1", "GetStar2", "GetStar3", "GetStar4", "GetStar5", "GetStar6", "Gun",
        "Hit_1", "Hit_5", "LandMineDrop", "Rocket", "SlowGun", "Spear", "SpeedBoost", "Wave", "击杀1",
    };

    // The effects instantiated by name.
    private static readonly string[] specialEffectNames =
    {
        "BubbleSmoke", "CudgelExplode",
    };

    /// <summary>音效, by name.</summary>
    public Dictionary<string, AudioClip> audioClip;
    /// <summary>特效 prefabs, by name.</summary>
    public Dictionary<string, GameObject> specialEffects;
    /// <summary>尾气 prefabs, by the costume's exhaust id (None has none).</summary>
    public Dictionary<ExhaustAccessoryID, ParticleSystem> Exhausts;

    private ResourceLoading()
    {
        Setup();
    }

    public static ResourceLoading GetInstance()
    {
        if (instance == null)
        {
            instance = new ResourceLoading();
        }
        return instance;
    }

    /// <summary>
    /// Loads every clip, effect and exhaust.
    /// </summary>
    public void Setup()
    {
        audioClip = new Dictionary<string, AudioClip>();
        for (int i = 0; i < audioClipNames.Length; i++)
        {
            AudioClip clip = Resources.Load("Audio/" + audioClipNames[i], typeof(AudioClip)) as AudioClip;
            if (clip == null)
            {
                clip = new AudioClip();
                clip.name = audioClipNames[i];
            }
            audioClip[audioClipNames[i]] = clip;
        }

        specialEffects = new Dictionary<string, GameObject>();
        for (int i = 0; i < specialEffectNames.Length; i++)
        {
            specialEffects[specialEffectNames[i]] = Resources.Load("Effect/" + specialEffectNames[i]) as GameObject;
        }

        Exhausts = new Dictionary<ExhaustAccessoryID, ParticleSystem>();
        foreach (ExhaustAccessoryID id in Enum.GetValues(typeof(ExhaustAccessoryID)))
        {
            if (id == ExhaustAccessoryID.None)
            {
                continue;
            }
            GameObject prefab = Resources.Load("ExhaustAccessoryID/" + id.ToString()) as GameObject;
            ParticleSystem exhaust = prefab.GetComponent<ParticleSystem>();
            if (exhaust == null)
            {
                // Placeholder art: the blank prefab gets the particle system the race plays.
                exhaust = prefab.AddComponent<ParticleSystem>();
            }
            Exhausts[id] = exhaust;
        }
    }
}
