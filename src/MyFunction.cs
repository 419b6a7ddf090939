using UnityEngine;
using System.Collections;
using System;
public class MyFunction {



	/// <summary>
	/// 以X轴为零度，求一个方向的偏移角度 范围 -180～180
	/// </summary>
	/// <returns>The angle.</returns>
	/// <param name="direction">Direction.</param>
	public static float Angle180(Vector3 direction){
		// Flattened to the XY plane, so z never changes the result.
		direction.z=0;
		Vector3.Angle(direction,Vector3.right);
		// y == 0 counts as the upper half, so Vector3.left gives 180, never -180.
		if(direction.y>=0){
			return Vector3.Angle(direction,Vector3.right);
		}else{
			return Vector3.Angle(direction,Vector3.right)*-1f;
		}
	}

	/// <summary>
	/// 以X轴为零度，求一个方向的偏移角度 范围 0～360
	/// </summary>
	/// <returns>The angle.</returns>
	/// <param name="direction">Direction.</param>
	public static float Angle360(Vector3 direction){
		direction.z=0;
		Vector3.Angle(direction,Vector3.right);
		if(direction.y>=0){
			return Vector3.Angle(direction,Vector3.right);
		}else{
			// Example: direction (0,-1) gives 360 - 90 = 270.
			return 360f-Vector3.Angle(direction,Vector3.right);
		}
	}

	/// <summary>
	/// 计算两个点的距离值
	/// </summary>
	/// <returns>The distance.</returns>
	/// <param name="pos1">Position.</param>
	/// <param name="pos2">Position.</param>
	public static float Distance(Vector3 pos1,Vector3 pos2){
		// Distance in the XY plane only; z differences are ignored.
		pos1.z=0;
		pos2.z=0;
		return  (pos1-pos2).magnitude;
	}


	/// <summary>
	/// Must be started with StartCoroutine; the action runs once, after DelayTime seconds.
	/// </summary>
	public static IEnumerator DelayDo(Action action,float DelayTime){
		yield return new WaitForSeconds(DelayTime);
		action();
	}
}
