// Stand-in for the PoqXert MessageBox plugin, the game's in-game dialog: a shown box is an active
// "MSG(Clone)" object until Close; it logs its caption, text and buttons, and the player program's
// `answer` presses one of its buttons, which calls the box's DialogResultMethod.
using System.Collections.Generic;
using UnityEngine;

namespace PoqXert.MessageBox
{
    public enum DialogResult
    {
        OK,
        CANCEL,
        YES,
        NO
    }

    public enum MsgBoxButtons
    {
        OK,
        YES_NO,
        YES_NO_CANCEL
    }

    public enum MsgBoxStyle
    {
        Information,
        Question,
        Warning
    }

    public delegate void DialogResultMethod(int id, DialogResult result);

    public static class MsgBox
    {
        private static GameObject box;
        private static int boxId;
        private static DialogResultMethod boxMethod;

        public static string caption { get; private set; }
        public static string message { get; private set; }
        public static Dictionary<DialogResult, string> buttons { get; private set; }

        public static void Show(int id, string mess, string caption, DialogResultMethod method)
        {
            Show(id, mess, caption, method, false);
        }

        public static void Show(int id, string mess, string caption, DialogResultMethod method, bool modal)
        {
            Show(id, mess, caption, method, modal, string.Empty, string.Empty, string.Empty);
        }

        public static void Show(int id, string mess, string caption, DialogResultMethod method, bool modal, string btnOkText, string btnCancelText, string btnNoText)
        {
            Show(id, mess, caption, MsgBoxButtons.OK, MsgBoxStyle.Information, method, modal, btnOkText);
        }

        public static void Show(int id, string mess, string caption, MsgBoxButtons buttons, MsgBoxStyle style, DialogResultMethod method, bool modal, string btnText0)
        {
            Show(id, mess, caption, buttons, style, method, modal, btnText0, string.Empty, string.Empty);
        }

        public static void Show(int id, string mess, string caption, MsgBoxButtons buttons, MsgBoxStyle style, DialogResultMethod method, bool modal, string btnText0, string btnText1, string btnText2)
        {
            Close();
            Dictionary<DialogResult, string> labels = new Dictionary<DialogResult, string>();
            if (buttons == MsgBoxButtons.OK)
            {
                labels[DialogResult.OK] = label(btnText0, "OK");
            }
            else
            {
                labels[DialogResult.YES] = label(btnText0, "Yes");
                labels[DialogResult.NO] = label(btnText1, "No");
                if (buttons == MsgBoxButtons.YES_NO_CANCEL)
                    labels[DialogResult.CANCEL] = label(btnText2, "Cancel");
            }
            MsgBox.buttons = labels;
            MsgBox.caption = caption;
            message = mess;
            boxId = id;
            boxMethod = method;
            box = new GameObject("MSG(Clone)");
            Debug.Log("[MsgBox] " + style + " \"" + caption + "\": " + mess.Replace("\n", " / ") + " [" + string.Join(", ", labels.Values) + "]");
        }

        private static string label(string text, string fallback)
        {
            return string.IsNullOrEmpty(text) ? fallback : text;
        }

        public static bool isActive()
        {
            return box != null;
        }

        // A press of one of the open box's buttons; false when the box has no such button.
        public static bool press(DialogResult result)
        {
            if (box == null || !buttons.ContainsKey(result))
                return false;
            Debug.Log("[MsgBox] pressed " + buttons[result]);
            if (boxMethod != null)
                boxMethod(boxId, result);
            return true;
        }

        public static void Close()
        {
            if (box == null)
                return;
            box.SetActive(false);
            Object.Destroy(box);
            box = null;
        }
    }
}
