/*
 * Tracks the goals of a practice level and reports which were met. In practice mode, Start loads
 * the level's check-point data and sets up per-task arrays; stat properties such as killNum then
 * call CheckData with a numeric stat id when assigned, settling a secondary task once its goal is
 * reached. Task 0 is judged at the end: OnEnd compares the main player's final rank with its goal
 * and hands the flags to LevelEndStat. The start prompt is shown in guide and practice modes, and
 * a tap on it starts the run.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskShowManager : MonoBehaviour
{
	GameModeType gameType;
	CheckPointData checkPointData;

	MainCompetitionType mainCompetitionType;
	List<MinorCompetitionType> minorCompetitionType;
	
	public tk2dUIItem AnyClickToStart;
#region
	public static TaskShowManager instance;
#endregion

	//主角名次
	int _mainRoleRank = 0;
	float _gameTime = 0;
	int _killNum = 0;
	int _deathNum = 0;
	int _getStarNum = 0;
	int _skillNum = 0;
	int _mountNum = 0;
	int count = 0;
	
	public int mainRoleRank{
		get { return _mainRoleRank;}
		set{
			_mainRoleRank = value;
		}
	}	
	
	/// <summary>
	/// Only every tenth assignment triggers a check: the value set on the tenth call is compared,
	/// those on calls one to nine are not.
	/// </summary>
	public float gameTime{
		get{return _gameTime;}
		set{
			_gameTime = value;
			count++;
			if (count == 10) {
				CheckData(1,value);
				count = 0;
			}
		}
	}	
	
	public int killNum{
		get{return _killNum;}
		set{
			_killNum = value;
			// Stat ids passed to CheckData are compared with the integer value of each task's
			// MinorCompetitionType, so they must line up with that enum.
			CheckData(2,value);
		}
	}	
	
	public int deathNum{
		get{return _deathNum;}
		set{
			_deathNum = value;
			CheckData(4,value);			
		}
	}	
	
	public int getStarNum{
		get{return _getStarNum;}
		set{
			_getStarNum = value;
			CheckData(3,value);			
		}
	}		
	
	public int skillNum{
		get{return _skillNum;}
		set{
			_skillNum = value;	
			CheckData(5,value);
		}
	}	
	public int mountNum{
		get{return _mountNum;}
		set{
			_mountNum = value;
			CheckData(6,value);
		}
	}	
	
	int minorTaskNum;
	string[] TaskStrs;
	bool[] isPositive;
	bool[] isComplete;
	bool[] isGet;
	string[] TaskProgressStr;
	float[] TaskProgressGoal;
	
	float[] mainTaskValue;
	
	/// <summary>
	/// Baseline per main competition type, indexed by the enum's integer value.
	/// </summary>
	float[] MainTaskGoalInit = new float[]{1,0,0,0};
	float MainTaskProgressTemp = -1;
	float MainTaskProgress;
	string ValueStr;
	int _mainTaskStarNum = 0;
	int mainTaskStarNum{
		get{return _mainTaskStarNum;}
		set{
			if(_mainTaskStarNum!=value)
			{
				_mainTaskStarNum = value;
			}
		}
	}
	
	void Awake ()
	{
		instance = this;	
		gameType = GlobalData.gameModeType;		
	}

	
	void Start ()
	{
		AnyClickToStart.OnDown += ReadyRun;
		GameManager.intance.EndRun += OnEnd;
		if (GlobalData.gameModeType == GameModeType.Guide || GlobalData.gameModeType == GameModeType.Practice)
		{
			AnyClickToStart.gameObject.SetActive(true);
		}
		InitTask();
	}
	
	void OnDestroy(){
		AnyClickToStart.OnDown -= ReadyRun;
		GameManager.intance.EndRun -= OnEnd;		
	}
	Color faileColor = new Color(0.7f,0.7f,0.7f,1);
	
	public void ReadyRun(){
		GameManager.intance.OnReadyRun();
		AnyClickToStart.gameObject.SetActive(false);
	}	
	
	void InitTask() {
		if (gameType == GameModeType.Practice) {
			int index = GlobalData.levelIndex;
			// Check-point data is indexed by difficulty, then level; the task arrays are sized
			// from the count of minor conditions.
			checkPointData = LoadingResources.Instance.checkPoint[GlobalData.levelDifficulty][index];
			mainCompetitionType = checkPointData.mainCompetitionType;
			minorCompetitionType = checkPointData.minorCompetitionType;
			
			minorTaskNum = checkPointData.minorCompetitionTypeCondition.Count;
			isComplete = new bool[minorTaskNum];
			isPositive = new bool[minorTaskNum];
			isGet = new bool[minorTaskNum];
			TaskProgressStr = new string[minorTaskNum];	
			TaskProgressGoal = new float[minorTaskNum];
			for(int i=0;i<minorTaskNum;i++)
			{
				isPositive[i] = GetMinorProgressPositive(i);
				// A task whose isUpper flag is false starts complete and is lost once its value
				// reaches the goal; an upper task starts incomplete and is won at the goal.
				isComplete[i] = !isPositive[i];
				isGet[i] = false;
				TaskProgressGoal[i] = checkPointData.minorCompetitionTypeCondition[i];
			}
		} 
	}
	
	bool GetMinorProgressPositive(int taskID)
	{
		if(checkPointData.isUpper[taskID])
		{
			return true;
		}
		return false;
	}
	
	public CheckPointData GetCheckPointData()
	{
		return checkPointData;
	}
	
	float GetMainProgressValue(MainCompetitionType mainCompetitionType)
	{
		float value = 0;
		switch(mainCompetitionType) {
		case MainCompetitionType.Ranking:
			value = mainRoleRank;
			break;		
		case MainCompetitionType.RaceTime:
			value = (float)System.Math.Round(gameTime,2);
			break;		
		case MainCompetitionType.StrikeKill:
			value = killNum;
			break;		
		case MainCompetitionType.ScoreMatch:
			value = getStarNum;
			break;
		default:
			break;
		}
		return value;
	}
	
	float GetMinorProgressValue(MinorCompetitionType minorCompetitionType)
	{
		float value = 0;
		switch(minorCompetitionType) {
		case MinorCompetitionType.Rank:
			value = mainRoleRank;
			break;
		case MinorCompetitionType.RaceTime:
			value = gameTime;
			break;
		case MinorCompetitionType.StrikeKill:
			value = killNum;
			break;
		case MinorCompetitionType.Score:
			value = getStarNum;
			break;
		case MinorCompetitionType.BeHit:
			value = deathNum;
			break;
		default:
			break;
		}
		return value;
	}	
	
	/// <summary>
	/// Builds four thresholds: the three configured conditions plus an end point per type, e.g.
	/// Ranking with conditions 1, 2, 3 gets 4 and RaceTime with 30, 40, 50 gets 55; kill and score
	/// types reuse the first condition.
	/// </summary>
	void InitMainTaskProgress(MainCompetitionType mainCompetitionType) {
		mainTaskValue = new float[4];
		for (int i=0;i<3;i++) {
			mainTaskValue[i] = checkPointData.mainCompetitionTypeCondition[i];
		}		
		if (mainCompetitionType == MainCompetitionType.Ranking) {
			mainTaskValue[3] = mainTaskValue[2]+1;
		} else if (mainCompetitionType == MainCompetitionType.RaceTime) {
			mainTaskValue[3] = mainTaskValue[2]+5;
		} else if (mainCompetitionType == MainCompetitionType.StrikeKill) {
			mainTaskValue[3] = mainTaskValue[0];
		} else if (mainCompetitionType == MainCompetitionType.ScoreMatch) {
			mainTaskValue[3] = mainTaskValue[0];
		}
		
		float allGoal = 0;
		for(int i=0;i<3;i++)
		{
			if (mainCompetitionType == MainCompetitionType.Ranking) {
				// Ranking uses (end - value)/(end - baseline), so with end 4 and baseline 1 a
				// condition of 2 gives 2/3; race time is inverted so a lower time gives a larger
				// fraction.
				allGoal = (mainTaskValue[3]-mainTaskValue[i])/(mainTaskValue[3]-MainTaskGoalInit[(int)mainCompetitionType]);
			} else if (mainCompetitionType == MainCompetitionType.RaceTime) {
				allGoal = 1-(mainTaskValue[i]-MainTaskGoalInit[(int)mainCompetitionType])/(mainTaskValue[3]-MainTaskGoalInit[(int)mainCompetitionType]);
			} else {
				allGoal = (mainTaskValue[i]-MainTaskGoalInit[(int)mainCompetitionType])/(mainTaskValue[3]-MainTaskGoalInit[(int)mainCompetitionType]);
			}
		}
	}
	
	/// <summary>
	/// Moves the stored progress toward the target by at most 0.01 per call and clamps so it never
	/// overshoots; targets outside 0..1 are ignored. From the initial -1 and a target of 0.5, the
	/// first call gives -0.99.
	/// </summary>
	void SetMainTaskProgress(float progress) {
		if (progress<0 || progress>1) {
			return;
		}
		if (progress>MainTaskProgressTemp) {
			MainTaskProgressTemp+=0.01f;
			if (MainTaskProgressTemp>progress) {
				MainTaskProgressTemp=progress;
			}
			} else if (progress<MainTaskProgressTemp) {
			MainTaskProgressTemp-=0.01f;
			if (MainTaskProgressTemp<progress) {
				MainTaskProgressTemp=progress;
			}
		}
	}

	public void CheckData(int taskID,float value)
	{
		// Starts at 1 because task 0 is the rank goal settled in OnEnd; isGet keeps each task from
		// being judged again after it first reaches its goal.
		for (int i=1;i<minorCompetitionType.Count;i++)
		{
			if( !isGet[i] && taskID == (int)minorCompetitionType[i] && value >= TaskProgressGoal[i])
			{
				if(isPositive[i])
				{
					isComplete[i] = true;
					isGet[i] = true;
				}
				else
				{
					isComplete[i] = false;
					isGet[i] = true;						
				}
			}
		}
	}
	
	void OnEnd()
	{
		if (gameType == GameModeType.Practice)
		{
			// A final rank at or below the goal, e.g. rank 2 against goal 3, completes task 0.
			if(CharacterAttributeOfMainPlayer.instance.rank<=TaskProgressGoal[0] )
			{
				isComplete[0] = true;
			}
			else
			{
				isComplete[0] = false;
			}
			LevelEndStat.instance.OnEnd(isComplete);
		}
	}
}
