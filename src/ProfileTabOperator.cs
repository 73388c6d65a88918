/*
 * Fills the profile tab each time it is enabled: nickname, avatar, XP text, progress bar, rank
 * icon, and the edit button's label and icon. On Windows store players the button leads to profile
 * customization. Elsewhere it reflects Google Play sign-in state and toggles it. UI elements are
 * found by scene object name, so those names must exist when the tab is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Reign;

public class ProfileTabOperator : MonoBehaviour {

	private GooglePlayWrapper gpWrapper;
	private LevelSystem levelsystem;
	private Translator translator;

	public Sprite androidEditIcon, windowsEditIcon;

	void OnEnable() {
		gpWrapper = GooglePlayWrapper.getInstance();
		CustomProfile profile = CustomProfile.getInstance();
		Translator lang = Translator.getInstance();
		levelsystem = LevelSystem.getInstance();
		translator = Translator.getInstance();

		setNick(profile.getNick());
		setAvatar(profile.getAvatar());
	
		if(PlatformUtils.isWindows()) {
			setButtonText(lang.getTranslation(Strings.CUSTOMIZE_PROFILE));
			setButtonIcon(windowsEditIcon);
		} else {
			setButtonIcon(androidEditIcon);

			if(gpWrapper.authenticated) {
				setButtonText(lang.getTranslation(Strings.LOGOUT));
			} else {
				setButtonText(lang.getTranslation(Strings.LOGIN));
			}
		}

		// The XP text reads, for example, "120/200 XP".
		GameObject.Find("ExpInfo").GetComponent<Text>().text = levelsystem.getExp()+"/"+levelsystem.nextLevelTreshold()+" XP";
		float value = 1;

		// From level 17 upward the bar stays full. Below that, the value is progress between the
		// reached and next thresholds: exp 150, reached 100 and next 200 give 0.5.
		if(levelsystem.getCurrentLevel() >= 17) {
			value = 1f;
		} else {
			value = (float)(levelsystem.getExp()-levelsystem.getCurrentReachedTreshold()) / (float)(levelsystem.nextLevelTreshold()-levelsystem.getCurrentReachedTreshold());
		}
		print("Level value: "+value);
		GameObject.Find("XPSlider").GetComponent<Slider>().value = value;

		int level = levelsystem.getCurrentLevel();
		// The sprite path uses level plus one, so level 0 loads "ranks/1". A missing asset yields
		// a null sprite.
		Sprite currRankIcon = Resources.Load<Sprite>("ranks/"+(level+1));
		setRankImage(currRankIcon);

	}

	/// <summary>
	/// The editor is treated like Windows here, while OnEnable checks only isWindows. In the editor
	/// the label therefore shows login or logout text, but clicking opens customization.
	/// </summary>
	public void logClick() {
		if(PlatformUtils.isWindows() || Application.isEditor) {
			TabManager.getInstance().openTab(TabManager.CUSTOMIZE_PROFILE);
		} else {
			TabManager.getInstance().openTab(TabManager.MENU);
			if(gpWrapper.authenticated) {
				gpWrapper.SignOut();
			} else {
				gpWrapper.Authenticate();
			}
		}
	}

	/// <summary>
	/// Signed-in users get a dialog whose Learn More button opens a help page, and signed-out users
	/// start authentication.
	/// </summary>
	public void editClick() {
		if(PlatformUtils.isWindows() || Application.isEditor) {
			TabManager.getInstance().openTab(TabManager.CUSTOMIZE_PROFILE);
		} else {
			TabManager.getInstance().openTab(TabManager.MENU);
			if(gpWrapper.authenticated) {
				MessageBoxOptions box = new MessageBoxOptions();
				box.OkButtonName = translator.getTranslation(Strings.LEARN_MORE);
				box.CancelButtonText = translator.getTranslation(Strings.CANCEL);
				MessageBoxManager.Show(translator.getTranslation(Strings.PROFILE),translator.getTranslation(Strings.PLAYGAMES_TIP), MessageBoxTypes.OkCancel, box, windowCallback);
			} else {
				gpWrapper.Authenticate();
			}
		}
	}

	private void windowCallback(MessageBoxResult result) {
		if(result == MessageBoxResult.Ok) {
			Application.OpenURL("https://support.google.com/googleplay/answer/2954594");
		}
	}

	/// <summary>
	/// levelsystem is assigned in OnEnable, so this needs the tab to have been enabled first.
	/// </summary>
	public void showLevelName() {
		InfoToast.showToast(levelsystem.getLevelName(), 3f);
	}

	private void setButtonText(string text) {
		GameObject.Find("EditProfileButtonText").GetComponent<Text>().text = text;
	}

	private void setAvatar(Sprite avatar) {
		GameObject.Find("Avatar").GetComponent<Image>().sprite = avatar;
	}
	
	private void setNick(string nick) {
		GameObject.Find("Nick").GetComponent<Text>().text = nick;
	}

	private void setRankImage(Sprite img) {
		GameObject.Find("RankIcon").GetComponent<Image>().sprite = img;
	}

	private void setButtonIcon(Sprite img) {
		GameObject.Find("EditButtonIcon").GetComponent<Image>().sprite = img;
	}

}
