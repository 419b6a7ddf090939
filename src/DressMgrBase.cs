/*
 * Base class for one dressing panel. It owns the item icons, a preview cursor and an owned cursor,
 * and subclasses supply the data through the virtual hooks. CreateItem needs dressCount and the
 * subclass data ready, since it spawns the icons and then calls SetData. Setting curDressNum moves
 * the preview cursor and, when CheckOwn agrees, calls CheckSaveData, which is expected to set
 * ownDressNum and so move the owned cursor. Start subscribes to character page changes and
 * OnDestroy unsubscribes.
 */
using UnityEngine;

public class DressMgrBase : MonoBehaviour {
    public DressType dressType;

    protected int curDressNum
    {
        get
        {
            return _curDressNum;
        }
        set
        {
            // Negative values are ignored and leave the selection as it was.
            if (value >= 0)
            {
                SwitchDress(value);
                _curDressNum = value;
                // Ownership is checked after the field is stored, so CheckOwn sees the new index.
                if (CheckOwn())
                {
                    CheckSaveData();
                }                
            }
        }
    }

    //判断角色是否拥有该形象
    protected virtual bool CheckOwn()
    {
        return false;
    }

    //检查并保存
    protected virtual void CheckSaveData()
    {
    }

    protected int ownDressNum
    {
        get
        {
            return _ownDressNum;
        }
        set
        {
            // Moves the owned cursor to the new index.
            _ownDressNum = value;
            ShowOwnDress(_ownDressNum);
        }
    }

	public DressItemBase GetDressItem(int index)
	{
		return itemArr [index];
	}

    public DressItemBase[] GetDressItemArr()
    {
        return itemArr;
    }

    public void ShowInfo()
    {
        // Replays a click on the current item to refresh the info display.
        DressBtnClick(itemArr[curDressNum].dressIndex);
    }
    private DressItemBase itemPrefab;
    protected DressItemBase[] itemArr;
    protected int dressCount;

    public UIScrollableArea_zh scroll;

    #region 装备信息
    private int _curDressNum;
    private int _ownDressNum;
    #endregion
    #region 获取解锁装备
    private Transform content;
    protected Transform btnCursor;
    protected Transform btnBGCursor;
    private ParticleSystem unlockParticlePre;
    private ParticleSystem UnlockParticleObj;
    #endregion
    protected bool mCurSex;


    protected void CreateItem()
    {
        // Looks up the list as "Content/<type>/Content"; icon 0 already exists there under the
        // name "<type>_0", and the rest are spawned.
        content = transform.FindChild(string.Format("Content/{0}/Content", dressType.ToString()));
        btnCursor = content.FindChild("Cursor");
        btnBGCursor = content.FindChild("BGCursor");
        itemArr = new DressItemBase[dressCount];
		itemArr [0] = content.FindChild (string.Format ("{0}_0", dressType.ToString ())).GetComponent<DressItemBase> ();
        itemPrefab = DressSceneManager.instance.itemPrefab;

        for (int i = 1; i < dressCount; i++)
        {
            itemArr[i] = itemPrefab.Spawn();
            itemArr[i].transform.SetParent(content);

            itemArr[i].transform.localScale = Vector3.one;
            // Each spawned icon takes its position and sprite from its index, and its type is set
            // before dressIndex so the sprite name is correct.
            itemArr[i].transform.localPosition = DressSceneManager.GetPos(i);
            itemArr[i].dressType = dressType;
            itemArr[i].dressIndex = i;

        }
        SetData();
        // SetData runs before the scroll length is sized from the full icon count.
        scroll.ContentLength = DressSceneManager.instance.GetScrollLength(itemArr.Length);
    }

	public void Start(){
        unlockParticlePre = DressSceneManager.instance.unlockParticlePre;
		// Subscribed in Start and removed in OnDestroy, so the panel keeps following page changes
		// while inactive; ChangeRole filters by the active panel.
		CharacterShow.CurShowNumEvent += ChangeRole;
	}

    protected virtual void SetData()
    {

    }

    protected virtual int GetRoleDressID(int roleID)
    {
        return 0;
    }

    protected virtual void CheckSexChangeIds(int roleID)
    {
    }

	void OnDestroy()
	{
		CharacterShow.CurShowNumEvent -= ChangeRole;
	}

	protected virtual void ChangeRole(int curRoleIndex){
        if (DressSceneManager.instance.curPanelNum != (int)dressType)
            return;
		// In the base version the stored ID for this type and character is used directly as the
		// item index.
		int tmp = GlobalData.DressIDOfAllArr [(int)dressType, curRoleIndex];
		ChangeDress (tmp,true ,false);
	}

    /// <summary>
    /// 按钮操作
    /// </summary>
    /// <param name="dressIndex"></param>
    public virtual void DressBtnClick(int dressIndex, bool isSuit = true, int suitNum = 3)
    {

    }

    protected virtual void UnLockItem(int index)
    {
    }

	/// <summary>
	/// 获得（无解锁操作）
	/// </summary>
	public virtual void GetItem(int index)
    {			
    }

    protected void UnLockParticle(int index)
    {
        UnlockParticleObj = unlockParticlePre.Spawn();
        UnlockParticleObj.transform.SetParent(itemArr[index].transform);
        UnlockParticleObj.transform.localPosition = Vector3.back * 0.1f;
        // The particle object is destroyed 2 seconds after it is placed on the unlocked icon.
        Destroy(UnlockParticleObj.gameObject, 2f);
    }

    protected virtual void ChangeDress(int id, bool save, bool fit = true)
    {

    }

    protected virtual void SwitchDress(int NextDressNum)
    {
        // The preview cursor follows every switch, even without saving; the large preview sprite
        // only updates when this panel is the active one.
        btnBGCursor.SetParent(itemArr[NextDressNum].transform);
        btnBGCursor.localPosition = Vector3.back * 0.01f;
        if (DressSceneManager.instance.curPanelNum == (int)dressType)
        {
            DressSceneManager.instance.ShowDressSprite(itemArr[NextDressNum].transform.FindChild("Img").GetComponent<tk2dSprite>().CurrentSprite.name);
        }
    }

    private void ShowOwnDress(int index)
    {
        btnCursor.SetParent(itemArr[index].transform);
        // The owned cursor sits at -0.02 in z, in front of the preview cursor at -0.01.
        btnCursor.localPosition = Vector3.back * 0.02f;
    }

}
