/*
 * Base for ranking rows. Start caches the scroll's triggers, and each frame a row above the up
 * trigger or below the down trigger calls RankBarMove with its initIndex.
 */
using UnityEngine;

public class RankBar : MonoBehaviour {

    public RankType rankType;
    public int initIndex;
    public int posIndex;

    private Transform upTrigger;
    private Transform downTrigger;

    protected long dbid;
    protected int rankValue;
    protected int level;
    protected string playerName;

    public RankScollBase scroll;
    public tk2dUIItem infoBtn;

    void Start() {
        upTrigger = this.scroll.upTrigger;
        downTrigger =this.scroll.downTrigger;
    }

    void Update() {
        if (this.transform.position.y > upTrigger.position.y) {
            this.scroll.RankBarMove(true, initIndex);
        }
        else if (this.transform.position.y < downTrigger.position.y) {
            this.scroll.RankBarMove(false, initIndex);
        }
    }

    public virtual void SetData(object data) {
    }
}
