/*
 * Shows a message on the scene object named Toast. It fades in over half a second, stays for the
 * given seconds, then fades out in 0.1 s while sliding from y 58 to 0. Nothing happens if there is
 * no Toast object.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoToast{

    public static void showToast(string msg, float time)
    {
        GameObject toast = GameObject.Find("Toast");
        if(toast != null)
        {
            // Cancelling the running tweens makes a new message restart the sequence instead of
            // overlapping the old fade.
            if (LeanTween.isTweening(toast))
            {
                LeanTween.cancel(toast);
            }
            RectTransform rect = toast.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(0, 58);
            Text text = toast.GetComponent<Text>();
            text.color = new Color(1, 1, 1, 0.0f);
            text.text = msg;
            LeanTween.value(toast, 0.0f, 1.0f, 0.5f).setOnUpdate((float pos) =>
            {
                text.color = new Color(1, 1, 1, pos);
            }).setOnComplete(() =>
            {
                LeanTween.value(toast, 1.0f, 0.0f, 0.1f).setOnUpdate((float pos) =>
                {
                    text.color = new Color(1, 1, 1, pos);
                }).setDelay(time);
                LeanTween.value(toast, 58, 0, 0.25f).setOnUpdate((float pos) =>
                {
                    rect.anchoredPosition = new Vector2(0, pos);
                }).setDelay(time);
            });
        }
    }

}
