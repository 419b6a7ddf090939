/// <summary>
/// A pop-up rank list that retunes the inherited layout in Awake. Last-week panels get wider row
/// spacing and a 5.3-row screen, award panels get eight tighter bars, and other types keep the base
/// values. Its close button hides the scroll area.
/// </summary>
public class WindowRankScroll : RankScollBase
{
	public tk2dUIItem closeBtn;
	
#region lifecycle
	private void Awake()
	{
		if (rankType == RankType.lastWeekPlayerLadder || rankType == RankType.lastWeekPlayerWeekly )
		{
			initPos = UnityEngine.Vector3.up * 1.73f;
			offset = UnityEngine.Vector3.down * 0.82f;
			singlePanelLine = 5.3f;
		}
		else if (rankType == RankType.PlayerLadderAward || rankType == RankType.PlayerWeeklyAward)
		{
			initPos = UnityEngine.Vector3.up * 1.55f;
			offset = UnityEngine.Vector3.down * 0.44f;
			singlePanelLine = 8;
			baseBarNum = 8;
			initScollLength = 1f;
		}
	}
	
	private void OnEnable()
	{
		closeBtn.OnClick += ClosePanel;
	}
	
	private void OnDisable()
	{
		closeBtn.OnClick -= ClosePanel;
	}
#endregion
	
#region command
	private void ClosePanel()
	{
		scoll.gameObject.SetActive(false);
	}
#endregion
}
