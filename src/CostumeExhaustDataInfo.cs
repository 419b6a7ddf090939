/*
 * A Unity asset that only holds a list of CostumeExhaustData entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class CostumeExhaustDataInfo : ScriptableObject {

    public List<CostumeExhaustData> costumeExhaustData;

}
