using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地图加载: builds the track under a root object "Map" from map chunks laid end to end along x,
/// then the finish line. The chunks are Resources prefabs "GameMap/{theme}/Chunk_{id}" (so a chunk
/// shows up as "Map/Chunk_{id}(Clone)"), the finish is "GameMap/Finish" ("Map/Finish(Clone)").
/// Sits beside CheckPointManager, whose mapLength it sets.
/// </summary>
public class MapLoader : MonoBehaviour
{
    /// <summary>
    /// 地图块长度: the length of one chunk along x.
    /// </summary>
    public float chunkLength = 50f;
    /// <summary>
    /// 每个主题的地图块种类: chunk ids 1 to this are drawn for PVP maps.
    /// </summary>
    public int chunkKinds = 4;

    /// <summary>
    /// 加载关卡/对战地图. Practice uses the level's chunks (mapIds) and length; PVP draws its chunks
    /// from the room's seed so every client builds the same track, as long as GlobalData.mapLength.
    /// </summary>
    public void LoadMap(MapTheme chapter, bool isPractice, int[] mapIds)
    {
        List<int> chunks = new List<int>();
        float length = 0;
        if (isPractice)
        {
            CheckPointData data = GetCheckPointData();
            if (data != null)
            {
                length = data.mapLength;
            }
            if (mapIds != null)
            {
                chunks.AddRange(mapIds);
            }
            if (length <= 0)
            {
                length = chunks.Count * chunkLength;
            }
        }
        else
        {
            length = GlobalData.mapLength;
            int count = Mathf.Max(1, Mathf.CeilToInt(length / chunkLength));
            System.Random random = new System.Random(GlobalData.seed);
            for (int i = 0; i < count; i++)
            {
                chunks.Add(random.Next(1, chunkKinds + 1));
            }
        }
        if (chunks.Count == 0)
        {
            chunks.Add(1);
        }
        Build("GameMap/" + chapter.ToString() + "/Chunk_", chunks, length);
        Debuger.Log("LoadMap " + chapter + " practice:" + isPractice + " chunks:" + chunks.Count + " length:" + length);
    }

    /// <summary>
    /// 加载新手引导关: the guide's own chunks in order, over the guide's map length.
    /// </summary>
    public void LoadGuideStage()
    {
        CheckPointManager checkPoint = GetComponent<CheckPointManager>();
        float length = checkPoint != null && checkPoint.mapLength > 0 ? checkPoint.mapLength : 100f;
        List<int> chunks = new List<int>();
        int count = Mathf.Max(1, Mathf.CeilToInt(length / chunkLength));
        for (int i = 0; i < count; i++)
        {
            chunks.Add(i + 1);
        }
        Build("GameMap/Guide/Chunk_", chunks, length);
        Debuger.Log("LoadGuideStage chunks:" + chunks.Count + " length:" + length);
    }

    /// <summary>
    /// Lays the chunks from x 0 one chunk length apart, puts the finish at the track's end, and
    /// records the length on CheckPointManager.
    /// </summary>
    private void Build(string path, List<int> chunks, float length)
    {
        GameObject root = GameObject.Find("Map");
        if (root == null)
        {
            root = new GameObject("Map");
        }
        Transform mapRoot = root.transform;

        for (int i = 0; i < chunks.Count; i++)
        {
            Object prefab = Resources.Load(path + chunks[i]);
            if (prefab == null)
            {
                Debuger.LogError("MapLoader: no chunk " + path + chunks[i]);
                continue;
            }
            GameObject chunk = Instantiate(prefab, new Vector3(i * chunkLength, 0, 0), Quaternion.identity) as GameObject;
            chunk.transform.parent = mapRoot;
        }

        float finishX = Mathf.Max(length, chunks.Count * chunkLength);
        Object finishPrefab = Resources.Load("GameMap/Finish");
        if (finishPrefab != null)
        {
            GameObject finish = Instantiate(finishPrefab, new Vector3(finishX, 0, 0), Quaternion.identity) as GameObject;
            finish.transform.parent = mapRoot;
        }

        CheckPointManager checkPoint = GetComponent<CheckPointManager>();
        if (checkPoint != null)
        {
            checkPoint.mapLength = finishX;
        }
    }

    private CheckPointData GetCheckPointData()
    {
        List<CheckPointData> checkPoints = null;
        if (LoadingResources.Instance.checkPoint == null || !LoadingResources.Instance.checkPoint.TryGetValue(GlobalData.levelDifficulty, out checkPoints))
        {
            return null;
        }
        if (GlobalData.levelIndex < 0 || GlobalData.levelIndex >= checkPoints.Count)
        {
            return null;
        }
        return checkPoints[GlobalData.levelIndex];
    }
}
