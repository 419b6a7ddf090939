/*
 * StarCtrl drives a pooled star with a trail that homes in on UIAddStarEffect's target: each
 * enable randomizes heading, speed, turning rate and trail, then each frame it turns its heading
 * toward the target and moves along it. Within LimitDistance it stops and becomes a child of the
 * target, and five seconds after enable it is recycled either way. UIAddStarEffect holds the
 * target and the star prefab as a singleton.
 */
using UnityEngine;
using System.Collections;

public class StarCtrl :MonoBehaviour{
	public float LimitDistance;
	Vector3 direction;
	float distance;
	bool bo_stop;
	Transform TargetPos;
	Vector2 speed;
	float lifetime;
	Vector2 RandomP;

	
	float angle;
	float radian;
	float TargetAngle;
	float ChangeAngleSpeed;
	float ChangeRate;
	
	float MoveSpeed;
	
	Vector3 SpeedDirection;
	int AddAngle;
	void OnEnable(){
		ChangeRate = Random.Range(20.0f, 50.0f);
		MoveSpeed = Random.Range(5,8.0f);
		GetComponent<TrailRenderer>().time = Random.Range(0.15f, 0.3F);
		GetComponent<TrailRenderer>().startWidth = Random.Range(0.2f,0.3f);
		angle = Random.Range(0,360f);
		SpeedDirection.z = 0;
		TargetPos = UIAddStarEffect.instance.TargetPos;
		bo_stop = false;		
		lifetime = 0;
		AddAngle = 0;
		ChangeAngleSpeed = 0;
		StartCoroutine("waitForDestroy");
	}
	
	void Update (){
		if (!bo_stop) {
			MoveStyle2();
			if (distance < LimitDistance) {
				bo_stop = true;
				MoveSpeed = 0;
				transform.parent = UIAddStarEffect.instance.TargetPos;
			}
		}
	}
	
	IEnumerator waitForDestroy(){
		yield return new WaitForSeconds(5);
		this.Recycle();
	}
	
	void MoveStyle2 () {
		// Speed ramps up by 10 per second during the first second while more than 1.5 units from
		// the target.
		if (lifetime < 1 && distance > 1.5f)
		MoveSpeed +=  Time.deltaTime*10;
		lifetime += Time.deltaTime;
		
		direction = TargetPos.position - transform.position;
		distance = direction.magnitude;
		
		// Atan2 gives radians and the factor converts them to degrees; both angles are then folded
		// into 0..360.
		TargetAngle = Mathf.Atan2(direction.y,direction.x) * 57.29578f;
		TargetAngle = AngleLimit (TargetAngle);
		angle = AngleLimit (angle);
		
		radian = angle * 0.017453292f;
		SpeedDirection.x = Mathf.Cos(radian);
		SpeedDirection.y = Mathf.Sin(radian);
		
		ChangeAngle ();
		
		transform.Translate(SpeedDirection*MoveSpeed*Time.deltaTime);
	}
	 //角度取值范围
	float AngleLimit(float a)
	{
      	// Folds only one turn, so inputs from -360 up to but not including 720 map into 0..360.
      	if(a>= 360)
	  	{
			a -=360;
	  	}
		if(a< 0)
	  	{
			a +=360;
	  	}
      	return a;
 	}
	//直接采用角度差值
	float AngleLimit2(float a)
	{
	 	// Turns an absolute difference of 0..360 into the shorter arc, e.g. 300 becomes 60.
	 	if(a >180)
		{
				a = 360 - a;
		}	
	 	return a;
 	}
	
	 //角度变换
 	void ChangeAngle()
	{
		if(lifetime <= 1)
		{
			if(distance >2)
			{
				// Far from the target, turning speed grows with how far off the heading is: 0
				// degrees off gives ChangeRate, 180 off gives 720 degrees per second.
				ChangeAngleSpeed = Mathf.Lerp(ChangeRate,720.0f , AngleLimit2 (Mathf.Abs( TargetAngle - angle))/180 );					
			}
			else if(distance > 0.5f)
			{
				if(AngleLimit2 (Mathf.Abs( TargetAngle - angle))>30)
				{
					if(lifetime < 0.5f)
					{
						ChangeAngleSpeed = 400.0f;
					}
					else if(ChangeAngleSpeed < 400)
					{
						ChangeAngleSpeed = 400.0f;						
					}
					else 
					{
						AddAngle +=1;
						ChangeAngleSpeed += AddAngle;
					}
				}
				else 
				{
					ChangeAngleSpeed = ChangeRate;
				}
			}
			else
			{
				MoveSpeed = 6;
				AddAngle +=1;
				ChangeAngleSpeed += AddAngle;
			}
		}
		else
		{
			MoveSpeed = 6;
			AddAngle +=1;
			ChangeAngleSpeed += AddAngle;
		}

		// Steers the shorter way round: with target 10 and heading 350, the heading increases past
		// 360 and AngleLimit folds it back on the next frame.
		if( TargetAngle > angle)
		{
			if(TargetAngle - angle >= 180)
			{
				angle -= Time.deltaTime *ChangeAngleSpeed;
			}
			else 
			{
				angle += Time.deltaTime *ChangeAngleSpeed;
			}
		}
		else 
		{
			if(angle - TargetAngle <= 180)
			{
				angle -= Time.deltaTime *ChangeAngleSpeed;
			}else
			{
				angle += Time.deltaTime *ChangeAngleSpeed;
			}
		}
	}
}

public class UIAddStarEffect : MonoBehaviour {
	public Transform TargetPos;
	public static UIAddStarEffect instance;
	public StarCtrl StarPre;
	StarCtrl star;
	Vector3 StarPos;
	
	void Awake ()
	{
		instance = this;
	}
	void Initial(){
		star.Recycle();
	}
	
	public void CreateStar(Vector3 Offset){
	}
}
