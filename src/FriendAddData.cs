/*
 * Holds a searched player's name, database id, level and head image.
 */
using UnityEngine;

//搜索好友的数据类
public class FriendAddData
{
    public string name;
    public long dbID;
    public int level;

    public string headImg;
}
