/*
 * Fills an item card from a Skin by writing into fixed child positions. Child 1 is the icon; child
 * 2 is the rarity holder image, whose first three children are the name, lore and second lore
 * texts. setSkin sets every part except the second lore.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemFrame : MonoBehaviour {

	public void setSkin(Skin skin) {
		setName (skin.getFormattedTitle());
		setLore(skin.getSkinName ());
		setHolder (CaseManager.getInstance().getHolder(skin.getSkinRarity ()));
		setIcon (skin.getImage ());

	}

	public void setIcon(Sprite sprite) {
		transform.GetChild (1).GetComponent<Image>().sprite = sprite;
	}

	public void setName(string name) {
		transform.GetChild (2).GetChild (0).GetComponent<Text>().text = name;
	}

	public void setLore(string name) {
		transform.GetChild (2).GetChild (1).GetComponent<Text>().text = name;
	}

	public void setSecondLore(string lore) {
		transform.GetChild (2).GetChild (2).GetComponent<Text>().text = lore;
	}

	public void setHolder(Sprite img) {
		transform.GetChild (2).GetComponent<Image>().sprite = img;
	}

}
