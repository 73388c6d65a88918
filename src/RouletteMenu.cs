/*
 * Runs a timed color roulette loop. Update counts a 30-second timer down once per accumulated
 * second, and at zero roll picks a field, slides the wheel strip there with a LeanTween move and
 * settles the round in result when the tween completes. joinColor moves coins from the
 * RouletteManager balance into the red, green and black pools, result pays them out, and refresh
 * clears them and restarts the timer-fill tween, which OnEnable and OnDisable resume and pause.
 * The rolling flag blocks betting, skipping and the countdown while the wheel moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PoqXert.MessageBox;
using UnityEngine;
using UnityEngine.UI;

public class RouletteMenu : MonoBehaviour
{
	public Transform itemsGO;
	public Transform balanceGO;
	public Transform historyGO;
	public Transform betGO;
	public Transform colorsGO;
	public Transform timerGO;
	public Transform withdrawPopup;

	public GameObject[] locks;
	
	/// <summary>
	/// Each settled number is appended, and only the last ten are shown, so the list must hold at
	/// least ten entries before rebuildHistory runs.
	/// </summary>
	readonly List<int> gameHistory = new List<int>();

	readonly int roundTime = 30;
	
	private Color red;
	private Color green;
	private Color black;
	
	private RouletteManager roulette;
	private Translator translator;
	private SoundPlayer soundPlayer;

	private List<int> numbers;

	private int currentBet;
	private int lastBet;
	
	private int rouletteTime;
	private float internalSec;

	private int betRed;
	private int betGreen;
	private int betBlack;

	private int sliderTaskID = -1;

	private bool rolling = false;
	private bool initialized;
	
	private int punchBall;

	private float lastInteractionTime;

	private int greenSeries;
	
	private void Start ()
	{
		rouletteTime = roundTime;
		// Wheel fields in strip order. The same fifteen-value sequence repeats, and entries 1 to
		// 15 hold each value from 0 to 14 exactly once, so roll's draw from those indexes makes
		// every number equally likely.
		numbers = new List<int> {11,4,10,5,9,6,8,7,0,14,1,13,2,12,3,11,4,10,5,9,6,8,7,0,14,1,13,2,12,3,11,4,10,5,9,6,8,7,0,14,1,13,2,12,3,11,4,10,5,9};
		
		red = colorFromRgb(184, 53, 44);
		green = colorFromRgb(39, 174, 96);
		black = colorFromRgb(68, 68, 68);

		rouletteTime = roundTime;
		roulette = RouletteManager.getInstance();
		translator = Translator.getInstance();
		soundPlayer = SoundPlayer.getInstance();
		
		createWheel();
		
		showLocks(false);
		
		createHistory ();
		rebuildHistory ();
		refresh ();

		showBalance(roulette.getCoins());
		
		showBet(0);
		
		initialized = true;
	}

	private void OnEnable()
	{
		if (initialized)
		{
			showBalance(roulette.getCoins());
		}
		
		if (sliderTaskID != -1)
			LeanTween.resume(sliderTaskID);
	}

	private void OnDisable()
	{
		LeanTween.pause(sliderTaskID);
	}

	private void Update () {
		// Touches are recorded before the rolling check, so activity during a roll still counts
		// toward the idle test at eight seconds.
		if (Input.touchCount > 0)
		{
			lastInteractionTime = Time.time;
		}
		
		if (rolling)
			return;
		
		internalSec += Time.deltaTime;
		// deltaTime is scaled, so while skipTime holds timeScale at 3 the countdown runs about
		// three times faster in real time.
		if (internalSec > 1)
		{
			internalSec = 0;
			
			rouletteTime--;
			setTime(rouletteTime);

			if (rouletteTime == 8 && Time.time - lastInteractionTime > 10)
			{
				print("Ad for bored player");
				AdHub.getInstance().reportInterstitalPlace(15f);
			}
			
			// punchBall cycles from 0 to 19, and next folds it onto the ten history slots,
			// sweeping 0..9 and then back 9..0. For example, punchBall 12 gives next 19 - 12 = 7.
			if (punchBall > 19)
			{
				punchBall = 0;
			}
			
			int next = punchBall;
			if (next > 9)
			{
				next = 19 - punchBall;
			}

			MenuAnimation.bounce(historyGO.GetChild(next).gameObject);
			punchBall++;
		}
		
		
		if (rouletteTime <= 0)
		{
			rouletteTime = roundTime;
			roll();
		}
	}
	
	public void back()
	{
		if (!rolling)
		{
			TabManager.getInstance().openTab(TabManager.MENU);
		}
		else
		{
			// Any staked pool blocks leaving mid-roll. Otherwise the animation is cancelled and
			// the round is settled at once with a random 1 to 12, so rolling, the locks and the
			// timer are reset before the menu tab opens.
			if (betBlack > 0 || betRed > 0 || betGreen > 0 || rouletteTime < 2)
			{
				InfoToast.showToast("Rolling...", 1);
				return;
			}
			
			LeanTween.cancel(itemsGO.gameObject);
			result(UnityEngine.Random.Range(1, 13));
			TabManager.getInstance().openTab(TabManager.MENU);
			SoundPlayer.getInstance().stop();
		}
	}
	
	private void createWheel()
	{
		GameObject sample = itemsGO.GetChild(0).gameObject;
		// Child 0 serves as the template and is not relabelled here. Each clone for index 1 onward
		// gets its number and the color from getDoubleColor.
		for (int i = 1; i < numbers.Count; i++)
		{
			GameObject newitem = Instantiate(sample);
			newitem.name = "field" + i;
			newitem.transform.SetParent(sample.transform.parent);
			newitem.transform.localScale = Vector3.one;

			int number = numbers[i];
			newitem.transform.GetChild(0).GetComponent<Text>().text = number + "";
			
			newitem.GetComponent<RawImage>().color = getColor(getDoubleColor(number));
		}
	}
	
	private void roll()
	{
		rolling = true;
		
		RectTransform r = itemsGO.GetComponent<RectTransform>();
		r.anchoredPosition = new Vector2(2500, 0);
		
		int chosenN = UnityEngine.Random.Range(1, 16);
		int choosen = numbers[chosenN];
		int offset = (chosenN-1) * 100;
		int randomOffset = UnityEngine.Random.Range(5, 95);
		
		// Each field is 100 units wide, and randomOffset lands somewhere inside it. Example:
		// chosenN 3 selects numbers[3] = 5 with offset 200, and with randomOffset 40 the target is
		// -226 - 200 - 40 = -466.
		int targetPosition = -226 - offset - randomOffset;
		
		print("Number: " + choosen);
		
		setBetAlpha(0.6f);
		showLocks(true);

		if (betRed + betBlack + betGreen > 0)
			StatsManager.getInstance().doubleEnter(betRed + betBlack + betGreen);
		
		// A green-only bet extends the streak. A round with a red or black stake, or with no green
		// stake, resets it, and ten in a row unlock the achievement and restart the count.
		if (betGreen > 0 && betRed == 0 && betBlack == 0)
		{
			greenSeries++;

			if (greenSeries >= 10)
			{
				GooglePlayWrapper.getInstance().unlockAchievement("YOUR_ACHIEVEMENT_ID_GREEN_SERIES");
				greenSeries = 0;
			}
		}
		else
		{
			greenSeries = 0;
		}
		
		LeanTween.move(r, new Vector3(targetPosition, 0, 0), 5.5f).setEase(LeanTweenType.easeOutQuad).setOnComplete(()=>
		{
			result(choosen);
			return;
		});
		soundPlayer.playOpening();
	}

	private void result(int number)
	{
		gameHistory.Add(number);
		rebuildHistory();
		
		// Payouts include the stake, which joinColor already took: red and black return double,
		// green fourteen times. Example: red 100 and green 50 on number 3 (red) pay 200 against
		// 150 staked, giving a +50 toast, while number 0 would pay 700. A payout equal to the
		// stake shows the loss toast with 0.
		int cbet = betRed + betBlack + betGreen;
		int toWin = 0;
		
		DoubleColor winned = getDoubleColor(number);
		
		if (winned == DoubleColor.BLACK)
		{
			toWin += betBlack * 2;
		}
		else if (winned == DoubleColor.RED)
		{
			toWin += betRed*2;
		}
		else if (winned == DoubleColor.GREEN)
		{
			toWin += betGreen*14;
		}
		
		addCoins(toWin);

		if (cbet == 0)
		{
			//nothing
		}
		else if (toWin > cbet)
		{
			string msg = translator.getTranslation(Strings.ROULETTE_WON);
			InfoToast.showToast(msg.Replace("%", (toWin-cbet)+""), 2);
			
			StatsManager.getInstance().doubleWinner(toWin-cbet);
			
			soundPlayer.playWin();
		}
		else
		{
			string msg = translator.getTranslation(Strings.ROULETTE_LOST);
			InfoToast.showToast(msg.Replace("%", (cbet-toWin)+""), 2);
		}

		refresh();
		
		setBetAlpha(1);
		
		showLocks(false);
		
		rolling = false;
		
		// Shows the timer's third child again after skipTime or setTime hid it. Clearing skipped
		// allows one skip per round.
		timerGO.GetChild(2).gameObject.SetActive(true);

		skipped = false;

		if (gameObject.activeSelf)
			StartCoroutine(showAdDelayed(2));
	}

	public IEnumerator showAdDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		AdHub.getInstance().reportInterstitalPlace(15f);
	}
	
	private void refresh()
	{
		betRed = 0;
		betGreen = 0;
		betBlack = 0;

		// GameObject.Find returns only active objects, so the labels are reset only while the menu
		// is shown. FindGameObjectsWithTag likewise reaches only active selection markers.
		if (gameObject.activeSelf)
		{
			GameObject.Find("ColorBetRed").GetComponent<Text>().text = betRed + "";
			GameObject.Find("ColorBetGreen").GetComponent<Text>().text = betGreen + "";
			GameObject.Find("ColorBetBlack").GetComponent<Text>().text = betBlack + "";
		}
		GameObject[] selectors = GameObject.FindGameObjectsWithTag("ColorSelection");
		foreach (GameObject o in selectors)
		{
			o.SetActive(false);
		}

		Image timerImg = timerGO.GetChild(0).GetChild(0).GetComponent<Image>();
		
		timerImg.fillAmount = 0;
		// The fill tween spans one full round. Its ID is kept so that OnEnable and OnDisable can
		// resume and pause it.
		sliderTaskID = LeanTween.value(timerImg.gameObject, 0, 1, roundTime)
				      	.setOnUpdate((float pos)=>timerImg.fillAmount = pos)
					  	.setOnComplete(()=>timerImg.fillAmount = 0).id;
	}
	
	private void createHistory()
	{
		// Seeds eleven random values from 0 to 14 (Next's upper bound is exclusive) so
		// rebuildHistory has ten to show before any real round.
		System.Random rnd = new System.Random();
		
		for (int i = 0; i < 11; i++)
		{
			gameHistory.Add(rnd.Next(0,15));
		}
	}
	
	private void setTime(int t)
	{
		timerGO.GetChild(1).GetComponent<Text>().text = t + "s";

		// At five seconds left the skip control is hidden and timeScale returns to 1, which ends
		// any skip. During the last three seconds the timer bounces and ticks.
		if (rouletteTime == 5)
		{
			timerGO.GetChild(2).gameObject.SetActive(false);
			Time.timeScale = 1;
		}
		
		if (rouletteTime < 4 && rouletteTime > 0)
		{
			MenuAnimation.bounce(timerGO.GetChild(0).gameObject);
			soundPlayer.playTime();
		}
	}
	
	public void changeBet(int id)
	{
		if (rolling)
			return;
		
		if (id == 0)
		{
			currentBet = 0;
		}
		else if (id == 1)
		{
			currentBet += 1;
		}
		else if (id == 2)
		{
			currentBet += 10;
		}
		else if (id == 3)
		{
			currentBet += 100;
		}
		else if (id == 4)
		{
			currentBet += 1000;
		}
		else if (id == 5)
		{
			currentBet = currentBet / 2;
		}
		else if (id == 6)
		{
			currentBet *= 2;
		}
		else if (id == 7)
		{
			currentBet = roulette.getCoins();
		}
		
		// Every option is clamped to the balance. Example: with a balance of 250, a bet of 200 and
		// option 6, the bet doubles to 400, then clamps to 250 and the balance label bounces.
		if (currentBet > roulette.getCoins())
		{
			currentBet = roulette.getCoins();
			MenuAnimation.bounce(balanceGO.gameObject);
		}

		showBet(currentBet);
		MenuAnimation.bounce(betGO.GetChild(0).gameObject, 0.04f);
		soundPlayer.playContract(1);
	}

	private bool skipped;

	public void skipTime()
	{
		if (skipped)
			return;
		
		if (rolling)
			return;

		// Skipping is refused during a roll, a second time in the same round, and in the last five
		// seconds.
		if (rouletteTime <= 5)
			return;
		
		MenuAnimation.bounce(timerGO.GetChild(0).gameObject);
		
		soundPlayer.playTime();
		
		skipped = true;
		
		Time.timeScale = 3;
		timerGO.GetChild(2).gameObject.SetActive(false);

		StartCoroutine(timeReturn());
	}

	private IEnumerator timeReturn()
	{
		// WaitForSeconds counts scaled time, so at timeScale 3 this restores normal speed after
		// about four real seconds, unless setTime already did so.
		yield return new WaitForSeconds(12);
		Time.timeScale = 1;
	}

	public void changeDeposit()
	{
		Inventory.getInstance().eqOpenedFromRoulette = true;
		TabManager.getInstance().openTab(TabManager.INVENTORY);
	}

	public void exchangeToCoins()
	{
		// Converts the jackpot deposit at AppSettings.coinsInOneEuro and rounds it. A value that
		// rounds to zero skips the prompt and opens the inventory.
		int jvalue = Mathf.RoundToInt(Inventory.getInstance().getJackpotDepositValue() * AppSettings.coinsInOneEuro);
		
		if (jvalue > 0)
		{
			MsgBox.Show(0, translator.getTranslation(Strings.ROULETTE_EXCHANGE).Replace("%", jvalue+""), translator.getTranslation(Strings.WARNING), MsgBoxButtons.YES_NO, MsgBoxStyle.Warning, exchangeDecision, true, translator.getTranslation(Strings.YES), translator.getTranslation(Strings.CANCEL), "");
		}
		else
		{
			changeDeposit();
		}
	}
	
	private void exchangeDecision(int id, PoqXert.MessageBox.DialogResult btn)
	{
		MsgBox.Close();
		if (btn == DialogResult.YES)
		{
			exchangeAccept();
		}
	}

	private void exchangeAccept()
	{
		int jvalue = Mathf.RoundToInt(Inventory.getInstance().getJackpotDepositValue() * AppSettings.coinsInOneEuro);
		addCoins(jvalue);
		Inventory.getInstance().quickRemoveDeposit();
		soundPlayer.playResult(false);
		
		if (jvalue > 10000)
		{
			GooglePlayWrapper.getInstance().unlockAchievement("YOUR_ACHIEVEMENT_ID_BIG_EXCHANGE");
		}
	}
	
	public void setBetAlpha(float alpha)
	{
		betGO.GetChild(0).GetComponent<Text>().color = new Color(0.909f, 0.9215f, 0.9411f, alpha);
	}
	
	public void joinColor (int color)
	{
		// A negative pool or bet resets all four values to zero and ignores this click.
		if (currentBet < 0 || betBlack < 0 || betGreen < 0 || betRed < 0)
		{
			currentBet = 0;
			betBlack = 0;
			betGreen = 0;
			betRed = 0;
			showBet();
			return;
		}
		
		// The cap counts the pending bet plus all pools. For example, 100000 on red plus a 60000
		// bet makes 160000, so the pending bet is cleared.
		if (currentBet + betRed + betGreen + betBlack > 150000)
		{
			currentBet = 0;
			showBet();
			InfoToast.showToast("Max total bet: 150 000 coins", 3);
			return;
		}
		
		if (rolling || currentBet == 0)
			return;

		if (color == (int) DoubleColor.RED)
		{
			betRed += currentBet;
			GameObject text = GameObject.Find("ColorBetRed");
			text.GetComponent<Text>().text = betRed + "";
			MenuAnimation.bounce(text);
			text.transform.parent.GetComponentsInChildren<FlashingElement>(true)[0].gameObject.SetActive(true);
		}
		else if (color == (int) DoubleColor.GREEN)
		{
			betGreen += currentBet;
			GameObject text = GameObject.Find("ColorBetGreen");
			text.GetComponent<Text>().text = betGreen + "";
			MenuAnimation.bounce(text);
			text.transform.parent.GetComponentsInChildren<FlashingElement>(true)[0].gameObject.SetActive(true);
		}
		else if (color == (int) DoubleColor.BLACK)
		{
			betBlack += currentBet;
			GameObject text = GameObject.Find("ColorBetBlack");
			text.GetComponent<Text>().text = betBlack + "";
			MenuAnimation.bounce(text);
			text.transform.parent.GetComponentsInChildren<FlashingElement>(true)[0].gameObject.SetActive(true);
		}

		// Coins leave the balance as soon as they are placed; result later pays back only the
		// winning pool.
		addCoins(-currentBet);
		
		currentBet = 0;
		showBet(0);

		soundPlayer.playJoin();
	}
	
	public void showLocks(bool b)
	{
		foreach (GameObject o in locks)
		{
			o.SetActive(b);
		}
	}
	
	private void showBalance(int coins)
	{
		balanceGO.GetComponent<Text>().text = "<color=#e8ebf0>" + coins + "</color>";
	}

	private void showBet(int coins)
	{
		betGO.GetChild(0).GetComponent<Text>().text = coins +"";
	}
	
	private void showBet()
	{
		showBet(currentBet);
	}
	
	private void rebuildHistory()
	{
		for (int i = 0; i < 10; i++)
		{
			int val = gameHistory[gameHistory.Count - 1 - i];
			Transform t = this.historyGO.GetChild(9-i);

			t.GetComponent<Image>().color = getColor(getDoubleColor(val));

			t.GetChild(0).GetComponent<Text>().text = val + "";
		}
	}
	
	private Color colorFromRgb(int r, int g, int b)
	{
		return new Color(rgbToFloat(r), rgbToFloat(g), rgbToFloat(b));
	}
	
	private float rgbToFloat(int v)
	{
		return v / 255.0f;
	}

	public void openWithdrawWindow()
	{
		// The withdraw window opens only with a network connection and more than 22 entries in the
		// downloader list. If either check fails, the no-connection toast is shown.
		if (Application.internetReachability != NetworkReachability.NotReachable && CasinoSkinDownloader.getInstance().getListSize() > 22)
		{
			withdrawPopup.GetComponent<MenuWindow>().open();
		}
		else
		{
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.NO_CONNECTION), 2);
		}
	}

	public void addCoins(int count)
	{
		roulette.changeCoins(count);
		showBalance(roulette.getCoins());
	}
	
	
	public DoubleColor getDoubleColor(int v)
	{
		if (v >= 1 && v <= 7)
		{
			return DoubleColor.RED;
		}
		if (v >= 8 && v <= 14)
		{
			return DoubleColor.BLACK;
		}
		return DoubleColor.GREEN;
	}
	
	public Color getColor(DoubleColor doublecolor)
	{
		if (doublecolor == DoubleColor.RED)
		{
			return red;
		}
		if (doublecolor == DoubleColor.BLACK)
		{
			return black;
		}
		return green;
	}
}
