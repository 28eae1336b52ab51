/*
 * Runs the in-game chat panel. A hotkey toggles the panel, and each message raised through the
 * static OnChat event adds a new entry under chatRect. Submitted text goes out through
 * GameManager.RPC_Chat with the player's name in front. Start wires up the input, the event and
 * the submit listener, and OnDisable removes the event handler and disposes the input.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using WebSocketSharp;
using TMPro;
using Fusion;

public class Chat : UIElement
{
    public static System.Action<string> OnChat;
    public GameObject chat;
    public RectTransform chatRect;
    public TMP_InputField inputField;
    private InputMaster input;

    private void Start()
    {
        input = new InputMaster();
        input.Enable();

        input.UI.OpenChat.started += ctx =>
        {
            Toggle();
        };
        OnChat += OnChatRecieve;
        inputField.onSubmit.AddListener(Submit);
    }

    public override void Open()
    {
        CloseAllUIElements();
        base.Open();
        // The bottom offset rises from 5 to 35 while the panel is open, and Close puts it back to
        // 5.
        chatRect.offsetMin = new Vector2(5, 35);

        // Focus is given to the input field one frame later, after the panel has been opened and
        // resized.
        this.DOAfterOneFrame(() =>
        {
            inputField.Select();
        });
    }

    public override void Close()
    {
        chatRect.offsetMin = new Vector2(5, 5);
        base.Close();

        this.DOAfterOneFrame(() =>
        {
            EventSystem.current.SetSelectedGameObject(null);
        });
    }

    private void OnDisable()
    {
        input.Dispose();
        OnChat -= OnChatRecieve;
    }

    private void OnChatRecieve(string text)
    {
        // After 3 seconds, a closed panel hides the new entry through Group over 0.15 seconds and
        // then resets it to follow the parent group at full alpha. If the panel is open, the reset
        // happens at once.
        GameObject chatNew = Instantiate(chat, chatRect);
        chatNew.GetComponent<TextMeshProUGUI>().text = text;
        var group = chatNew.GetComponent<CanvasGroup>();

        this.DOAfter(() =>
        {
            if (!IsOpen) group.Group(false, 0.15f, () => { group.ignoreParentGroups = false; group.alpha = 1; });
            else
            {
                group.ignoreParentGroups = false;
                group.alpha = 1;
            }
        }, 3f);
    }

    public void Submit(string str)
    {
        // Null or empty text is dropped. Other text becomes "name: text", and the field is cleared
        // after sending.
        if (str.IsNullOrEmpty()) return;
        GameManager.Instance.RPC_Chat(LoadingManager.PLAYER_NAME + ": " + str);
        inputField.text = "";
    }
}
