using System;
using System.Collections.Generic;
using GSDKUnityLib;
using GSDKUnityLib.Pay;
using UnityEngine;

/// <summary>
/// The game's side of in-app payment: the props on sale, paying for one through the platform
/// SDK, and delivering it.
/// </summary>
public class GSDKpay
{
	public static bool IsCheckOrder;
	public static bool IsInternalNetwork;

	private static GSDKpay _instance;
	public List<PayProp> myPayPropList = new List<PayProp>();

	// The props are on sale whether or not paid items are on (GameManager calls Init only then).
	private GSDKpay()
	{
		Init();
	}

	public static GSDKpay GetInstance()
	{
		if (_instance == null)
		{
			_instance = new GSDKpay();
		}
		return _instance;
	}

	/// <summary>
	/// The props on sale: three diamond packs, three coin packs (the shop's six, in its order) and
	/// prop 7, a full refill of 150 stamina.
	/// </summary>
	public void Init()
	{
		myPayPropList.Clear();
		myPayPropList.Add(new PayProp { id = "1", addDiamond = 60, ExchangePrice = 6, ExchangeName = "元" });
		myPayPropList.Add(new PayProp { id = "2", addDiamond = 300, ExchangePrice = 30, ExchangeName = "元" });
		myPayPropList.Add(new PayProp { id = "3", addDiamond = 680, ExchangePrice = 68, ExchangeName = "元" });
		myPayPropList.Add(new PayProp { id = "4", addCoin = 100000, ExchangePrice = 6, ExchangeName = "元" });
		myPayPropList.Add(new PayProp { id = "5", addCoin = 500000, ExchangePrice = 30, ExchangeName = "元" });
		myPayPropList.Add(new PayProp { id = "6", addCoin = 1200000, ExchangePrice = 68, ExchangeName = "元" });
		myPayPropList.Add(new PayProp { id = "7", ExchangePrice = 2, ExchangeName = "元" });
	}

	public PayProp getProp(int id)
	{
		return myPayPropList.Find(p => p.id == id.ToString());
	}

	/// <summary>
	/// Asks the platform to pay for prop propId. Only a paid answer delivers it (BuySuccess); while
	/// order checking is on, the paid order is kept in PayStrList until it is delivered. onResult
	/// runs after, paid or not.
	/// </summary>
	public void CallPay(string propId, Action<PayInfo, PayResultInfo> onResult)
	{
		PayInfo payinfo = new PayInfo { PropID = propId };
		GSDK.Instance.Pay(payinfo, result =>
		{
			Debug.Log("支付结果 " + propId + ": " + result.Status);
			if (result.Status == EPayResultStatus.Success)
			{
				SaveData savedata = GameManager.GetInstance().savedata;
				if (IsCheckOrder)
				{
					savedata.InsertPayStr(new paystrInfo { orderid = result.Order, propid = propId });
				}
				BuySuccess(payinfo);
				if (IsCheckOrder)
				{
					savedata.DeletePayStr(result.Order);
				}
			}
			if (onResult != null)
			{
				onResult(payinfo, result);
			}
		});
	}

	/// <summary>
	/// Delivers a paid prop: its coin or diamond, or for prop 7 a full 150 stamina, and adds its
	/// price to the pay total (which opens sweeping).
	/// </summary>
	public void BuySuccess(PayInfo payinfo)
	{
		PayProp prop = myPayPropList.Find(p => p.id == payinfo.PropID);
		if (prop == null)
		{
			Debug.Log("没有这个商品: " + payinfo.PropID);
			return;
		}
		SaveData savedata = GameManager.GetInstance().savedata;
		if (prop.addCoin > 0)
		{
			savedata.AddCoin(prop.addCoin);
		}
		if (prop.addDiamond > 0)
		{
			savedata.AddDiamond(prop.addDiamond);
		}
		if (prop.id == "7")
		{
			savedata.BuyPower(150);
		}
		savedata.AddPayCount(prop.ExchangePrice);
	}
}

/// <summary>
/// One prop on sale: what it gives and its price.
/// </summary>
public class PayProp
{
	public string id;
	public int addCoin;
	public int addDiamond;
	public int ExchangePrice;
	public string ExchangeName;
}
