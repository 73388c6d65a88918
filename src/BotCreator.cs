/*
 * Builds jackpot bots, each with a random free nick, an avatar not yet taken and a skin deposit.
 * generateBot picks the item count from the JackpotManager state, then generateEQ fills the bot's
 * skins. The tier a skin is drawn from depends on the player's bet, the pool value, the bot count
 * and the jackpot deposit value. checkPrice, responseHandler and priceResponseHandler form a
 * price-lookup chain: it adds the looked-up skin to the bot most recently made by generateBot.
 * Avatar indices stay reserved across bots until resetReservedAvatars clears them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BotCreator : MonoBehaviour {
public TextAsset nicksAsset;
public int avatars;
public GameObject playerPanel;
/// <summary>
/// One entry per line of nicksAsset, split on '\n'.
/// </summary>
private string[] nicks;
private JackpotManager jackpot;
public bool bigBotEnter;
private bool initialized;

/// <summary>
/// Avatar indices already given out. Once all indices from 1 to avatars are taken, getAvatar cannot
/// find a free one, so resetReservedAvatars must be called before that.
/// </summary>
private List<int> usedAvatars = new List<int>();

/// <summary>
/// The pending price check reads and writes this pair; processingBot is the last bot built by
/// generateBot(int).
/// </summary>
private Skin processingSkin;
private JackpotBot processingBot;
private JackpotItemsQuery jackpotItems;

/// <summary>
/// Setup runs only on the first enable; the JackpotManager must sit on the same GameObject.
/// </summary>
void OnEnable () {
		print ("INITIALIZING BOTCREATOR");
		if(!initialized){
		nicks = nicksAsset.text.Split('\n');

		jackpot = this.GetComponent<JackpotManager>();
		jackpotItems = JackpotItemsQuery.Instance;
		}
		initialized = true;
}

public JackpotBot generateBot(){
	// The choice rests on JackpotManager's joined flag and a pool of exactly 16 skins.
	if(!jackpot.joined && jackpot.getSkinsCount()==16){
		return generateBot(3);//gdy gracz jest warunkowym botem nr4; zwrocenie bota z 3 skinami
	}else{
		return generateBot(4);//zwrocenie bota z 4 skinami
	}
}

public JackpotBot generateBot(int maxItems){
	JackpotBot bot = new JackpotBot();
	processingBot = bot;
		string name = nicks[UnityEngine.Random.Range(0,nicks.Length)];
		// Redraws until JackpotManager accepts the nick, so at least one nick in the list must be
		// free.
		while(!jackpot.isNickAvailable(name)){
			name = nicks[UnityEngine.Random.Range(0,nicks.Length)];
			print ("This nick is already in usage. Choosing the new one.");
		}
		bot.setNick(name);
		bot.avatar = getAvatar();
		generateEQ (bot,maxItems);
	print ("Created bot " + name);
	return bot;
}


public Sprite getAvatar(){
	// Integer Random.Range excludes the upper bound, so avatars=10 draws 1..10, matching resource
	// names avatar1 to avatar10.
	int idx = UnityEngine.Random.Range(1,avatars+1);
	while(usedAvatars.Contains(idx)){
	idx = UnityEngine.Random.Range(1,avatars+1);	
	}
	usedAvatars.Add(idx);
	return Resources.Load<Sprite>("BotAssets/avatars/avatar"+ idx);
}
	public void resetReservedAvatars(){
		usedAvatars.Clear();
	}
/// <summary>
/// The loop runs only when maxItems is above 1. Each slot either stops the loop or picks a skin
/// from the first tier whose condition holds.
/// </summary>
public void generateEQ(JackpotBot bot, int maxItems){
		float invValue = Inventory.getInstance().getJackpotDepositValue();
		if(maxItems>1){
			for(int i = 0; i<maxItems;i++){
			Skin skin = null;
			print("player bet to " + jackpot.getPlayerBet () + " a wartosc bota: " + bot.getSkinsValue());
				// Stops once the bot alone already exceeds the jackpot's maximum bet.
				if(bot.getSkinsValue()>JackpotManager.maximumBet){
              print ("Koniec skinow");
			  break;
			}else if(jackpot.getPlayerBet()>5000 && bot.getSkinsValue()<5000){
						// Dragon Lore is added only while jackpot.dragonloreAdded is false, and
						// then with about a 90% chance; otherwise it is a 50/50 pick between a
						// jackpot skin and an expensive one.
						if(!jackpot.dragonloreAdded && UnityEngine.Random.value*100>10){
								skin = RareSkins.getDragonLore();
								jackpot.dragonloreAdded = true;
						}else if(UnityEngine.Random.value*100>50){
							skin = jackpotItems.getJackpotSkin();
						}else{
						skin = RareSkins.getRandomExpensiveSkin();
						}
			}
				
			else if((jackpot.poolValue+bot.getSkinsValue())*0.5f<jackpot.getPlayerBet() && jackpot.getBotsCount()>2 && jackpot.getPlayerBet()>200){
					print("Player has over 50% chance for winning. Adding rare skin");
			skin = RareSkins.getRandomExpensiveSkin();
			}
			
			else if(jackpot.getPlayerBet()>700 || invValue>3000){
			// Yields 0 or 1, a coin flip between an expensive skin and a jackpot skin.
			int rand = UnityEngine.Random.Range(0,2);
				if(rand==0){
						skin = RareSkins.getRandomExpensiveSkin();					
				}else{
					skin = jackpotItems.getJackpotSkin();
				}

			}else{
			skin = jackpotItems.getJackpotSkin();
			}
			// A null pick falls back to a fixed AWP Redline priced 11.7.
			if(skin == null){
				skin = new Skin("AWP","Redline",SkinRarity.PINK,SkinCondition.MINIMAL_WEAR,false,false,"winterOffensive",11.7f);
				}
				// The check runs before adding, so the bot's total never crosses maximumBet within
				// this loop.
				if(bot.getSkinsValue()+skin.getPrice()>JackpotManager.maximumBet){//koniec skinow; bot przekroczy maksymalna stawke jackpota
					print ("Limit jackpota przekroczony.");
					break;
				}
				// Only for a 5-item request: a fifth skin that would leave the total under 10 is
				// swapped for a reserve skin.
				if(maxItems == 5 && bot.skins.Count == 4 && bot.getSkinsValue() + skin.getPrice() < 10){
								skin = jackpotItems.getReserveSkin();
							}								

								// Ownership is flagged on the source skin, then a new Skin built
								// from it is added.
								skin.setBotOwnership(true);
				bot.addSkin(new Skin(skin));

		}
		}
		// Also runs when the loop was skipped; it adds at most one reserve skin, and only if one
		// is available.
		if(bot.getSkinsValue()<10 && bot.skins.Count<5){
		Skin skin = jackpotItems.getReserveSkin();

		if(skin != null){
		skin.setBotOwnership(true);
		bot.addSkin(skin);
		}
		}
	}

/// <summary>
/// The response goes through responseHandler to PriceCheck, which reports back to
/// priceResponseHandler.
/// </summary>
public void checkPrice(JackpotBot bot, Skin skin){
	processingSkin = skin;
	WebQuery.getInstance().sendQuery(skin.getQueryURL(),responseHandler,errorHandler,false);
}

public void responseHandler(string info){
		if(processingSkin!=null && processingBot!=null){
		PriceCheck.getInstance().analyseAnswer(info,processingSkin,priceResponseHandler,null,false);
		}
}	
	
public void priceResponseHandler(float price){
		// The skin is added only when its own stored price is above 0.
		if(processingSkin!=null && processingBot!=null && processingSkin.getPrice()>0){
		processingBot.skins.Add(processingSkin);
		}
}
	
public void errorHandler(string info){
	
}	

	/// <summary>
	/// The thresholds on a 0 to 100 draw give roughly FN 20%, BS 4%, WW 16%, MW 20% and FT 40%; for
	/// example, 22 gives BATTLE_SCARRED.
	/// </summary>
	public static SkinCondition getRandomCondition(){
		float rand = UnityEngine.Random.value * 100;

		if(rand<20){
			return SkinCondition.FACTORY_NEW;
		}else if(rand<24){
			return SkinCondition.BATTLE_SCARRED;
		}else if(rand<40){
			return SkinCondition.WELL_WORN;
		}else if(rand<60){
			return SkinCondition.MINIMAL_WEAR;
		}else{
			return SkinCondition.FIELD_TESTED;
		}
	}

}
