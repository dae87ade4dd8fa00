using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The in-app store (job 13) through InAppPurchaser as the scene holds it, on the stand-in store.
/// </summary>
public class StoreTests
{
	private int Result = -2;

	private Level New()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		// 컨트롤러는 static 이라 먼저 초기화한 판의 리스너를 계속 쓴다: 이 판의 것으로 다시 초기화
		typeof(InAppPurchaser).GetField("storeController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Level level = new Level(new int[]{0, 1, 0, 0, 0});
		InAppPurchaser.Instance.SetPurchaseEvent(x => Result = x);
		return level;
	}

	[Fact]
	public void Job13_AnUnpaidPurchaseReportsFailureAndGrantsNothing()
	{
		Level level = New();

		// An unpaid purchase calls back with -1 and leaves money at 0.
		InAppPurchaser.Instance.BuyProductID(InAppPurchaser.productId1);

		Assert.Equal(-1, Result);
		Assert.Equal(0, level.sc_Manager.BaseInfo[(int)EnumList.BASEINFOTYPE.Money_0]);
	}

	[Fact]
	public void Job13_APaidPurchaseGrantsSavesAndReportsItsIndex()
	{
		Level level = New();

		UnityPurchasing.PayNextPurchase();
		InAppPurchaser.Instance.BuyProductID(InAppPurchaser.productId4);
		// The fourth product reports index 3 and grants 900 cash. The fifth reports 4 and sets
		// AllStageLv to 1, and the grants land in PlayerPrefs.json, which the next level reads on
		// start.
		Assert.Equal(3, Result);
		Assert.Equal(900, level.sc_Manager.BaseInfo[(int)EnumList.BASEINFOTYPE.CashCount]);

		UnityPurchasing.PayNextPurchase();
		InAppPurchaser.Instance.BuyProductID(InAppPurchaser.productId5);
		Assert.Equal(4, Result);
		Assert.Equal(1, PlayerPrefs.GetInt("AllStageLv"));
		Assert.Contains("\"CashCount\":900", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json")));

		// 다음 판은 저장된 값으로 시작한다
		level = new Level(new int[]{0, 1, 0, 0, 0});
		Assert.Equal(900, level.sc_Manager.BaseInfo[(int)EnumList.BASEINFOTYPE.CashCount]);
	}

	[Fact]
	public void Job13_AForgedReceiptGrantsNothing()
	{
		Level level = New();
		// A receipt built by hand and never paid through the store is still completed, but with no
		// grant and no callback.
		Product product = new Product(new ProductDefinition(InAppPurchaser.productId2, ProductType.Consumable),
			"{\"Store\":\"StandInStore\",\"ProductId\":\"" + InAppPurchaser.productId2 + "\"}");

		Assert.Equal(PurchaseProcessingResult.Complete, InAppPurchaser.Instance.ProcessPurchase(new PurchaseEventArgs(product)));
		Assert.Equal(-2, Result);
		Assert.Equal(0, level.sc_Manager.BaseInfo[(int)EnumList.BASEINFOTYPE.Money_0]);
	}

	[Fact]
	public void Job13_RestoreIsNotSupportedOnThisPlatform()
	{
		New();
		StringWriter log = new StringWriter();
		TextWriter error = Console.Error;
		// The restore message is read from what is written to Console.Error. The original writer
		// is put back in finally, even if RestorePurchase throws.
		Console.SetError(log);
		try
		{
			InAppPurchaser.Instance.RestorePurchase();
		}
		finally
		{
			Console.SetError(error);
		}

		Assert.Contains("Not supported on this platform", log.ToString());
	}
}
