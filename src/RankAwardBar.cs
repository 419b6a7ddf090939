/*
 * Shows the WeekRankAwardRangeText_ sprite for the index it is given. SetData needs data to be a
 * boxed int.
 */
using UnityEngine;

public class RankAwardBar : RankBar {
    int index = 0;
    public int Index {
        get { return index; }
        set { index = value;
        this.rankRankSprite.SetSprite("WeekRankAwardRangeText_" + index);
        }
    }
    public tk2dSprite rankRankSprite;
    public Transform BG;
    public override void SetData(object data) {
        Index = (int)data;
    }
}
