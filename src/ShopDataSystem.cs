/*
 * Parses shop exchange offers into three lists (diamond, gold, energy) and keeps the discount and
 * charge-item data that the shop reads. onShoppingInfo rebuilds everything. It reads the discount,
 * fetches the charge items from KBEMgr through onChargeItem, and then builds one ShopData per
 * offer. Diamond offers are marked as first charge from the matching charge-item flag. onChargeSum
 * stores the running charge total and raises SvrChargeSumData.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopData
{
	public int		ShopType;
	public int		LeftNum;
	public int		RightNum;
	public bool		IsFirst;

	public ShopData(int type, int left, int right, bool first)
	{
		ShopType = type;
		LeftNum = left;
		RightNum = right;
		IsFirst = first;
	}

}

public class DiscountData
{
	public int DiscountType;
	public string DiscountValue;

	public DiscountData(int type, string value)
	{
		DiscountType = type;
		DiscountValue = value;
	}

}

public class ShopDataSystem
{
	private static List<ShopData>[] shopList;
	private static DiscountData Discountdata;
	private static string[] chargeItems;
	private static int chargeSum;

	//添加事件
	//1.服务端刷新商店
	public delegate void OnSvrFreshDataEvent(List<ShopData>[] shopList);
	public static event OnSvrFreshDataEvent SvrFreshData;

	//2.首次充值累计
	public delegate void OnSvrChargeSumDataEvent(int value);
	public static event OnSvrChargeSumDataEvent SvrChargeSumData;

	//3.充值
	public delegate void OnSvrChargeDataEvent(int value, string param, int index);
	public static event OnSvrChargeDataEvent SvrChargeData;

	//触发
	public static void TriggerSvrFreshData(List<ShopData>[] shopList)
	{
		if(SvrFreshData != null) {
			SvrFreshData(shopList);
		}
	}

	public static void TriggerSvrChargeSumData(int value)
	{
		if(SvrChargeSumData != null) {
			SvrChargeSumData(value);
		}
	}

	public static void TriggerSvrChargeData(int value, string param, int index)
	{
		if(SvrChargeData != null) {
			SvrChargeData(value, param, index);
		}
	}

	public static List<ShopData>[] GetShopDatas()
	{
		return shopList;
	}

	public static DiscountData GetShopDiscount()
	{
		return Discountdata;
	}

	public static string[] GetChargeItem()
	{
		return chargeItems;
	}

	public static void onShoppingInfo(string diamondExchange, string goldExchange, string energyExchange, string extra)
	{
		// A new array is made on each call, so arrays handed out earlier by GetShopDatas keep
		// their old content.
		shopList = new List<ShopData>[3];
		if (extra != null && extra.Length > 0) {
			Dictionary<string, object> datas = MiniJSON.Json.Deserialize(extra) as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> data in datas) {
				// Each entry overwrites Discountdata, so only the last key and value in extra
				// survive; an empty extra leaves the previous discount in place.
				Discountdata = new DiscountData (int.Parse (data.Key), data.Value as string);
			}
		}

		// This must run before the loop, which indexes chargeItems for diamond offers; if the item
		// string is empty, chargeItems keeps its earlier value.
		onChargeItem (MonoSingleton<KBEMgr>.Instance.GetChargeItem ());
		string[] strs = new string[]{diamondExchange, goldExchange, energyExchange};
		for (int i = 0; i < strs.Length; i++) {
			shopList [i] = new List<ShopData>();
			if (strs [i] != null && strs [i].Length > 0) {
				Dictionary<string, object> strDic = MiniJSON.Json.Deserialize (strs [i]) as Dictionary<string, object>;
			
				// Offers are keyed "0", "1" and so on in order, and each value is "left:right", so
				// "60:6" gives LeftNum 60 and RightNum 6.
				for (int k = 0; k < strDic.Count; k++) {
				
					string str = strDic [k.ToString ()] as string;
					string[] tmps = str.Split (new char[]{ ':' });
					bool isFirst;
					// Diamond offer k pairs with charge item k; gold and energy offers are never
					// marked as a first charge.
					if (i == 0 && int.Parse (chargeItems [k]) == 0) {
						//是首次充值
						isFirst = true;
					} else {
						isFirst = false;
					}
					ShopData data = new ShopData(i, int.Parse (tmps [0]), int.Parse (tmps [1]), isFirst);
					shopList [i].Add (data);
				}
			}
		}
	}

	public static void onChargeItem(string chargeItem)
	{
		if (chargeItem != null && chargeItem.Length > 0) {
			chargeItems = chargeItem.Split (new char[]{ ',' });
		}
	}

	public static void onChargeSum(int value)
	{
		chargeSum = value;
		TriggerSvrChargeSumData (value);
	}
}
