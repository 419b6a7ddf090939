/*
 * Plain holder of inspector references for one task progress bar, with no behaviour of its own.
 */
using UnityEngine;
using mosaicLib;

public class PrmTaskBarMod : MonoBehaviour {
	//进度条下标
	public int barIndex;
	//获取奖励按钮
	public tk2dUIItem getAwardBtn;
	//奖励图片合集
	public tk2dSprite[] awardSprites;
	//奖励数值显示合集
	public TextMesh[] awardNumTexts;
	public PrmTaskAttribute attribute;
	//任务完成状态
	public tk2dSprite completeStateSprite;
}
