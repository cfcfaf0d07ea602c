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

	public void Init()
	{
		throw new NotImplementedException("issue 8");
	}

	public PayProp getProp(int id)
	{
		throw new NotImplementedException("issue 8");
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
