/*
 * Builds the scrolling list of jackpot participants from a template panel kept as child 0. Start
 * captures and hides that template. addBotPanel clones it for one bot and fills in the avatar,
 * nick, skin icons and total value. clearPanels destroys every clone but keeps the template.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotDisplay : MonoBehaviour {

    public GameObject panelExample;

    private void Start()
    {
        // Child 0 is the template, and it must stay first because clearPanels skips index 0.
        panelExample = transform.GetChild(0).gameObject;
        panelExample.SetActive(false);
    }

    public void clearPanels()
    {
        // Starting at 1 keeps the template alive for later panels.
        for (int i = 1; i < transform.childCount; ++i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    public void addBotPanel(JackpotBot bot) {
        RectTransform mr = transform.GetComponent<RectTransform>();
        mr.offsetMax = new Vector2(mr.offsetMax.x, 0);
        // Grows the content downward as panels are added. With 4 children, -4*130+250 = -270, so
        // the bottom edge moves down 270. With 1 child the result 120 is clamped to 0.
        float newY = Mathf.Min(0, -transform.childCount * 130 + 250);
        mr.offsetMin = new Vector2(mr.offsetMin.x, newY);

        print("Adding bot "+bot.getNick()+" to panel");

        GameObject panel = Instantiate(panelExample);
        panel.transform.SetParent(this.transform);
        // Index 1 places the newest panel right after the hidden template, so it appears at the
        // top of the list.
        panel.transform.SetSiblingIndex(1);
        panel.transform.localScale = new Vector3(1, 1, 1);
        panel.transform.GetChild(0).GetComponent<Image>().sprite = bot.avatar;
        panel.transform.GetChild(1).GetComponent<Text>().text = bot.getNick();
        GameObject skinExample = panel.transform.GetChild(2).GetChild(0).gameObject;
        foreach (Skin skin in bot.skins) {
            GameObject skinGO = Instantiate(skinExample);
            skinGO.transform.SetParent(panel.transform.GetChild(2));
            skinGO.transform.localScale = new Vector3(1, 1, 1);
            skinGO.GetComponent<Image>().sprite = skin.getImage();
        }
        // The skin template is hidden after cloning so only the copies show.
        skinExample.SetActive(false);
        panel.transform.GetChild(3).GetComponent<Text>().text = CurrencyManager.getPrice(bot.getSkinsValue())+CurrencyManager.getSign();
        panel.SetActive(true);
    }
}
