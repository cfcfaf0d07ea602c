using System;
using System.Collections.Generic;
using GSDKUnityLib.Pay;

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

	public void CallPay(string propId, Action<PayInfo, PayResultInfo> onResult)
	{
		throw new NotImplementedException("issue 8");
	}

	public void BuySuccess(PayInfo payinfo)
	{
		throw new NotImplementedException("issue 8");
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
