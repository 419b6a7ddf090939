/*
 * Forwards shop price lists and charge results from the server to ShopDataSystem unchanged,
 * logging each charge result's flag, param and index before passing them on.
 */
using UnityEngine;
using KBEngine;

public class KBEShop : KBEBase
{
	public KBEShop ()
	{
	}

	public override void InstallEvents ()
	{
		KBEngine.Event.registerOut("onShoppingInfo", this, "onShoppingInfo");
		KBEngine.Event.registerOut("onCharge", this, "onCharge");
	}

	public void onShoppingInfo(string diamondExchange,  string goldExchange,  string energyExchange, string extra)
	{
		ShopDataSystem.onShoppingInfo(diamondExchange, goldExchange, energyExchange, extra);
	}

	public void onCharge(int flag, string param, int index)
	{
		Debug.Log("onCharge flag : " + flag + ", param : " + param + ", index : " + index);
		ShopDataSystem.TriggerSvrChargeData(flag, param, index);
	}

}
