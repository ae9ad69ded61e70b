/*
 * One shared dialog behind static helpers. Ok, Error and YesNo all call Open on
 * App.instance.dialog, which rewrites both texts and shows either the OK button or the yes/no
 * pair. Open then rebinds every button before showing the dialog. Because the callbacks are
 * replaced on each Open, a second call made before the first dialog is answered overwrites the
 * first dialog and its callbacks. ConfirmBuy builds on YesNo, with localized defaults.
 */
using System;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    // The modal dialog (App.dialog). A tap on one of its buttons hides it, then runs that button's callback.
    public class Dialog : MonoBehaviour
    {
        public Text titleText;
        public Text text;
        public Button okButton;
        public Button yesButton;
        public Button noButton;
        public Button closeButton;

        public static void Ok(string title, string text)
        {
            // No callbacks are given, so OK and the close button only hide the dialog.
            App.instance.dialog.Open(title, text, false, null, null, null);
        }

        public static void Error(string text, Action onClose)
        {
            // onClose runs from both the OK button and the close button.
            App.instance.dialog.Open(Models.i18n.Get("error"), text, false, null, null, onClose);
        }

        public static void YesNo(string title, string text, Action onYes, Action onNo = null, Action onClose = null)
        {
            App.instance.dialog.Open(title, text, true, onYes, onNo, onClose);
        }

        // Asks the player to pay the coins; the action runs only on yes.
        public static void ConfirmBuy<T>(int coins, AbstractAction<T> action, string title = null, string text = null)
            where T : AResult
        {
            // Only yes gets a callback, so no and close just hide the dialog. A given title or
            // text replaces the localized default, and the price is formatted with N0, e.g. 1500
            // coins gives 1,500.
            YesNo(
                title ?? Models.i18n.Get("buy.confirm.title"),
                text ?? Models.i18n.Get("buy.confirm.text", "price", coins.ToString("N0")),
                () => action.Run());
        }

        private void Open(string title, string message, bool yesNo, Action onYes, Action onNo, Action onClose)
        {
            titleText.text = title;
            text.text = message;
            okButton.SetActive(!yesNo);
            yesButton.SetActive(yesNo);
            noButton.SetActive(yesNo);
            // The close button shares onClose with OK, so in yes/no mode closing runs onClose
            // rather than onNo.
            SetCallback(okButton, onClose);
            SetCallback(yesButton, onYes);
            SetCallback(noButton, onNo);
            SetCallback(closeButton, onClose);
            gameObject.SetActive(true);
        }

        private void SetCallback(Button button, Action callback)
        {
            // Drops the listener from the previous Open, so earlier callbacks cannot fire again.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                // Hides before the callback runs, so a callback that opens another dialog leaves
                // it showing instead of having it hidden straight away.
                gameObject.SetActive(false);
                if (callback != null)
                {
                    callback();
                }
            });
        }
    }
}
