/*
 * Promotion subclass with fields for overall task progress and a task list. Its InitData,
 * FreshData and ShowPanel overrides are empty, so it does nothing on load, refresh or show.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using MiniJSON;
using GAF;

public class PrmTask : Promotion {
	
	//***任务总体进度
	protected float totalTargetValue;
	protected float totalCurValue;
	protected float totalProgessValue;
	protected int totalCompleteState;	//任务总体状态   //0）不存在 >
	//1）进行中			  > progess目标未达到
	//2）已完成			  > progess目标达到
	//3）已领取			  > progess目标达到 & 已领取
	protected List<PrmTaskAttribute> taskList = new List<PrmTaskAttribute>();
	
	protected override void InitData () {
		
	}
	
	protected override void FreshData () {
		
	}
	
	public override void ShowPanel (bool isShow) {
		
	}
	
}
