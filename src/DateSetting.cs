/*
 * Each extension reads the current vector, builds a new one with one component replaced, and
 * writes the whole vector back. AddVelocity instead adds to that component, and SetColorA does the
 * same for a Material's color alpha.
 */
using UnityEngine;
/// <summary>
/// Date setting.
/// 对transform的一些属性进行全方面赋值，避免那些像transform.localPosition.x=1这样只能赋单个值的情况
/// 这里不光限于Transform属性
/// </summary>
public static class DateSetting
{
	/// <summary>
	/// The local variants work in parent space, so the value is relative to the parent, not the
	/// world.
	/// </summary>
	public static void SetLocalPositionX(this Transform transform,float x){
		Vector3 p=new Vector3(x,transform.localPosition.y,transform.localPosition.z);
		transform.localPosition=p;
	}
	public static void SetLocalPositionY(this Transform transform,float y){
		Vector3 p=new Vector3(transform.localPosition.x,y,transform.localPosition.z);
		transform.localPosition=p;
	}
	public static void SetLocalPositionZ(this Transform transform,float z){
		Vector3 p=new Vector3(transform.localPosition.x,transform.localPosition.y,z);
		transform.localPosition=p;
	}
	/// <summary>
	/// The world-space setters give a world coordinate; Unity converts it back through any parents,
	/// so the local values may change on every axis.
	/// </summary>
	public static void SetPositionX(this Transform transform,float x){
		Vector3 p=new Vector3(x,transform.position.y,transform.position.z);
		transform.position=p;
	}
	public static void SetPositionY(this Transform transform,float y){
		Vector3 p=new Vector3(transform.position.x,y,transform.position.z);
		transform.position=p;
	}
	public static void SetPositionZ(this Transform transform,float z){
		Vector3 p=new Vector3(transform.position.x,transform.position.y,z);
		transform.position=p;
	}
	/// <summary>
	/// Euler angles are read back from the stored rotation, normalised to 0 to 360, so the
	/// untouched axes are written back in that form (for example, -90 comes back as 270).
	/// </summary>
	public static void SetLocalEulerAnglesX(this Transform transform,float x){
		Vector3 p=new Vector3(x,transform.localEulerAngles.y,transform.localEulerAngles.z);
		transform.localEulerAngles=p;
	}
	public static void SetLocalEulerAnglesY(this Transform transform,float y){
		Vector3 p=new Vector3(transform.localEulerAngles.x,y,transform.localEulerAngles.z);
		transform.localEulerAngles=p;
	}
	public static void SetLocalEulerAnglesZ(this Transform transform,float z){
		Vector3 p=new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,z);
		transform.localEulerAngles=p;
	}
	/// <summary>
	/// These set world rotation, so with a rotated parent the local angles change on more than one
	/// axis.
	/// </summary>
	public static void SetEulerAnglesX(this Transform transform,float x){
		Vector3 p=new Vector3(x,transform.eulerAngles.y,transform.eulerAngles.z);
		transform.eulerAngles=p;
	}
	public static void SetEulerAnglesY(this Transform transform,float y){
		Vector3 p=new Vector3(transform.eulerAngles.x,y,transform.eulerAngles.z);
		transform.eulerAngles=p;
	}
	public static void SetEulerAnglesZ(this Transform transform,float z){
		Vector3 p=new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,z);
		transform.eulerAngles=p;
	}
	/// <summary>
	/// Only local scale has setters, because Unity's world scale (lossyScale) is read-only.
	/// </summary>
	public static void SetLocalScaleX(this Transform transform,float x){
		Vector3 p=new Vector3(x,transform.localScale.y,transform.localScale.z);
		transform.localScale=p;
	}
	public static void SetLocalScaleY(this Transform transform,float y){
		Vector3 p=new Vector3(transform.localScale.x,y,transform.localScale.z);
		transform.localScale=p;
	}
	public static void SetLocalScaleZ(this Transform transform,float z){
		Vector3 p=new Vector3(transform.localScale.x,transform.localScale.y,z);
		transform.localScale=p;
	}
	/// <summary>
	/// The velocity setters replace one component and keep the other two as they are.
	/// </summary>
	public static void SetVelocityX(this Rigidbody rigidbody ,float x){
		Vector3 p=new Vector3(x,rigidbody.velocity.y,rigidbody.velocity.z);
		rigidbody.velocity=p;
	}
	public static void SetVelocityY(this Rigidbody rigidbody ,float y){
		Vector3 p=new Vector3(rigidbody.velocity.x,y,rigidbody.velocity.z);
		rigidbody.velocity=p;
	}
	public static void SetVelocityZ(this Rigidbody rigidbody ,float z){
		Vector3 p=new Vector3(rigidbody.velocity.x,rigidbody.velocity.y,z);
		rigidbody.velocity=p;
	}
	/// <summary>
	/// The AddVelocity methods add the amount to the current component; for example, x 3 plus
	/// AddVelocityX(2) gives x 5.
	/// </summary>
	public static void AddVelocityX(this Rigidbody rigidbody ,float x){
		Vector3 p=new Vector3(rigidbody.velocity.x+x,rigidbody.velocity.y,rigidbody.velocity.z);
		rigidbody.velocity=p;
	}
	public static void AddVelocityY(this Rigidbody rigidbody ,float y){
		Vector3 p=new Vector3(rigidbody.velocity.x,rigidbody.velocity.y+y,rigidbody.velocity.z);
		rigidbody.velocity=p;
	}
	public static void AddVelocityZ(this Rigidbody rigidbody ,float z){
		Vector3 p=new Vector3(rigidbody.velocity.x,rigidbody.velocity.y,rigidbody.velocity.z+z);
		rigidbody.velocity=p;
	}
	public static void SetColorA(this Material matrial,float a){
		Color color=new Color(matrial.color.r,matrial.color.g,matrial.color.b,a);
		matrial.color=color;
	}
}
