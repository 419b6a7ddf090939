/*
 * Notice promotion that only shows or hides its panel by moving it; it loads no data and does
 * nothing on refresh.
 */
using UnityEngine;

public class PrmNotice : Promotion {

	protected override void InitData ()
	{
		HandleData ();
	}
	
	private void HandleData ()
	{
		InitPanel ();
	}
	
	void InitPanel ()
	{

	}
	
	protected override void FreshData ()
	{

	}
	
	public override void ShowPanel (bool isShow)
	{
		if(isShow)
		{
			transform.localPosition = Vector3.zero;
		}
		else
		{
			transform.localPosition = Vector3.forward;
		}
	}

}
