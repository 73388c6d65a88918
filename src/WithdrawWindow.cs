/*
 * Lets the player turn roulette coins into inventory skins. modifyAmount builds an amount that
 * never exceeds the RouletteManager balance. withdraw checks that amount, asks
 * CasinoSkinDownloader for a skin set, adds the kept skins to the inventory and charges their
 * summed price in coins. Start requests the downloader list once when it holds fewer than ten
 * entries, and OnEnable resets the amount on every later opening.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WithdrawWindow : MonoBehaviour
{
	private int toWithdraw;

	private RouletteManager rouletteManager;

	private bool emergencyDownloaded;

	private CasinoSkinDownloader downloader;

	private Transform textObject;

	private bool initialiazed;

	void Start ()
	{
		rouletteManager = RouletteManager.getInstance();
		downloader = CasinoSkinDownloader.getInstance();
		textObject = transform.GetChild(1).GetChild(0);
		
		if (!emergencyDownloaded)
		{
			if (downloader.getListSize() < 10)
			{
				emergencyDownloaded = true;
				downloader.downloadList();
			}
		}

		initialiazed = true;
	}

	void OnEnable()
	{
		if (initialiazed)
		{
			toWithdraw = 0;
			updateAmount();
		}
	}

	public void modifyAmount(int optionID)
	{
		int next = 0;
		next = toWithdraw;
		if (optionID == 0)
		{
			next = 0;
		}
		else if (optionID == 1)
		{
			next += 50;
		}
		else if (optionID == 2)
		{
			next += 500;
		}
		else if (optionID == 3)
		{
			next += 5000;
		}
		else if (optionID == 4)
		{
			next = rouletteManager.getCoins();
		}

		// A step that would exceed the balance is rejected with a shake, and the previous amount
		// is kept. Option 4 takes the whole balance.
		if (next > rouletteManager.getCoins())
		{
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.WITHDRAW_NOT_ENOUGH), 2);
			MenuAnimation.shake(textObject.gameObject, 0.2f);
		}
		else
		{
			toWithdraw = next;
			updateAmount();
		}
		
		SoundPlayer.getInstance().playContract(1);
	}

	private void updateAmount()
	{
		if (toWithdraw > RouletteManager.getInstance().getCoins())
		{
			toWithdraw = 0;
		}

		textObject.GetComponent<Text>().text = toWithdraw+"";
		MenuAnimation.bounce(textObject.gameObject);
	}
	
	public void withdraw()
	{
		if (toWithdraw < 0)
		{
			InfoToast.showToast("Nope", 2);
			return;
		}
		
		if (toWithdraw > RouletteManager.getInstance().getCoins())
		{
			InfoToast.showToast("You don't have this amount", 2);
			return;
		}

		if (toWithdraw < 5 * AppSettings.coinsInOneEuro)
		{
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.WITHDRAW_MINIMAL).Replace("%", (5*AppSettings.coinsInOneEuro)+""), 2);
			return;
		}
		
		List<Skin> set = downloader.getSkinsSet(toWithdraw);
		
		print("Withdraw");
		
		transform.parent.GetComponent<MenuWindow>().close();

		if (set != null && set.Count > 0)
		{
			float count = 0;
			int itemsCount = 0;
			foreach (Skin skin in set)
			{
				// For amounts above 100, skins priced under 1 are skipped and are neither added
				// nor charged.
				if (toWithdraw > 100 && skin.getPrice() < 1)
					continue;
				
				print(skin.getSkinName() + " " + skin.getPrice());
				count += skin.getPrice();
				itemsCount++;
				Inventory.getInstance().addNewSkin(skin);
			}
			// The charge is the total price of the kept skins, not toWithdraw. For example, prices
			// 3.20 and 1.85 at 100 coins per unit cost 505 coins.
			int coinsCount = Mathf.RoundToInt(count * AppSettings.coinsInOneEuro);
			rouletteManager.changeCoins(-coinsCount);
			InventorySupplier.showDown = true;
			TabManager.getInstance().openTab(TabManager.INVENTORY);
			
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.ROULETTE_NEW_SKINS).Replace("%", itemsCount+""), 3);
			SoundPlayer.getInstance().playResult(false);
		}
		else
		{
			InfoToast.showToast("An error occured", 2);
		}
		
		toWithdraw = 0;
	}
}
