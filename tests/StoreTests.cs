/*
 * Checks purchases and rewarded video limits: an unpaid purchase changes neither the wallet nor
 * the ad state, a paid one grants items and opens a pack, and the Daily5 limit stops rewards after
 * five videos.
 */
using System.Linq;
using PriveLio;
using Xunit;

[Collection("Game")]
public class StoreTests
{
	static int Hints() { return Wallet.GetItemCount("hint"); }

	[Fact]
	public void PurchaseNotPaidChangesNothing()
	{
		GameHarness.Start();
		int hints = Hints();
		GameHarness.Run("click OnClickSkip", "click OnClickShop");
		Assert.Equal("StorePopup", Scene.FrontWindow().name);
		// shopHintButton#2 buys hint20; with payment off both purchases print not paid.
		string printed = GameHarness.Run("click OnClickBuyItem shopHintButton#2", "click OnClickBuyItem adfree");
		Assert.Contains("Store] purchase hint20: not paid", printed);
		Assert.Contains("Store] purchase adfree: not paid", printed);
		Assert.Equal(hints, Hints());
		Assert.Equal(0, Wallet.GetItemCount("adfree"));
		Assert.False(PriveLio.Store.UncleBill.IsRich);
		Assert.True(Context.AdManager.Running);
	}

	[Fact]
	public void PaidPurchaseGrantsRewardsAndOpensPack()
	{
		GameHarness.Start();
		// Purchases after this are paid, so rewards are granted.
		StoreBilling.PayNextPurchases = true;
		int hints = Hints();
		Cashier.BuyItem(Context.UncleBill.GetShopItemByID("hint20"), null);
		Assert.Equal(hints + 20, Hints());
		Assert.True(PriveLio.Store.UncleBill.IsRich);

		var pack = DataContainer<Data.Root>.Data.packs.First(p => p.onSale && !p.record.isOpen);
		// The popup takes the pack and where it was opened from as one object array.
		Scene.ShowPopup("PackageLockPopup", new object[] { pack, PACKLOCKPOPUP_FROM.TRIAL1 });
		GameHarness.Run("click OnClick UnlockBtn");
		Assert.True(pack.record.isOpen);
		Assert.Equal(1, Wallet.GetItemCount(pack.name + "pack"));
	}

	[Fact]
	public void Daily5RefusesTheSixthVideo()
	{
		GameHarness.Start();
		GameHarness.Wait(1f);
		int rewarded = 0;
		for (int i = 0; i < 6; i++)
		{
			Assert.True(RewardManager.IsVideoAvailable());
			// Stops once Daily5 is used up; the sixth round must stop here.
			if (!RewardManager.Check("Daily5")) break;
			// The limit count goes up only when a reward arrives.
			RewardManager.ShowVideoAd("test", () => { rewarded++; RewardManager.AddLimitCount("Daily5"); });
			// Three seconds let the video finish and call the reward.
			GameHarness.Wait(3f);
		}
		Assert.Equal(5, rewarded);
		Assert.False(RewardManager.Check("Daily5"));
	}
}
