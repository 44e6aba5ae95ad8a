/*
 * Dialog that asks the player to confirm an action, optionally with a text input. Setup fills it
 * and shows it; the confirm button runs its action only while every added option holds. The
 * scene's dialog is UIManager.confirmationPanel, which ShowWindow and GetTextInputWindow use.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationDialogWindow : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI titleText;
    [SerializeField] public TextMeshProUGUI descriptionText;
    [SerializeField] public TextMeshProUGUI inputLabel;
    [SerializeField] public TextMeshProUGUI hintText;
    [SerializeField] public TextMeshProUGUI requirementsText;
    [SerializeField] public TMP_InputField inputField;
    [SerializeField] public Button confirmButton;
    [SerializeField] public Button cancelButton;
    [SerializeField] public TooltipTrigger confirmTooltip;

    public bool hasInput;
    public string missingInputKey;
    public List<KeyValuePair<string, Func<bool>>> options = new List<KeyValuePair<string, Func<bool>>>();

    public static void ShowWindow(string key, Action onConfirm)
    {
        ConfirmationDialogWindow window = UIManager.instance.confirmationPanel;
        window.Setup(key, "", false, null, null, null);
        window.AddCancelButton();
        window.AddConfirmButton(onConfirm, null);
    }

    public static ConfirmationDialogWindow GetTextInputWindow()
    {
        return UIManager.instance.confirmationPanel;
    }

    public void LoadConfirmationPanel(MenuActionType action, Action onConfirm)
    {
        // Quit is the only action.
        Setup(LocalizedKey.CONFIRM_QUIT_GAME, "", false, null, null, null);
        AddCancelButton();
        AddConfirmButton(onConfirm, null);
    }

    /// <summary>
    /// Tells the player the item was submitted; when the Workshop agreement is still to be accepted,
    /// confirming opens the item's page.
    /// </summary>
    public void LoadConfirmationPanel(bool needsToAcceptAgreement, WorkshopItemContent item)
    {
        Setup(needsToAcceptAgreement ? LocalizedKey.WORKSHOP_ACCEPT_AGREEMENT : LocalizedKey.WORKSHOP_SUBMITTED, "", false, null, null, null);
        AddConfirmButton(() =>
        {
            if (needsToAcceptAgreement)
                SteamFriends.ActivateGameOverlayToWebPage("steam://url/CommunityFilePage/" + item.publishedItemID, EActivateGameOverlayToWebPageMode.k_EActivateGameOverlayToWebPageMode_Modal);
        }, null);
    }

    /// <summary>
    /// Shows the text of the given label as the description, e.g. the name being changed.
    /// </summary>
    public void Setup(string titleKey, TextMeshProUGUI description, bool withInput, string hintKey, string inputKey, string missingKey)
    {
        Setup(titleKey, "", withInput, hintKey, inputKey, missingKey);
        descriptionText.text = description.text;
    }

    /// <summary>
    /// Clears what an earlier use left (buttons, options, input) and shows the window.
    /// </summary>
    public void Setup(string titleKey, string descriptionKey, bool withInput, string hintKey, string inputKey, string missingKey)
    {
        titleText.text = Localized(titleKey);
        descriptionText.text = Localized(descriptionKey);

        hasInput = withInput;
        missingInputKey = missingKey;
        inputField.gameObject.SetActive(withInput);
        inputField.characterLimit = 0;
        inputField.characterValidation = TMP_InputField.CharacterValidation.None;
        inputField.text = "";
        hintText.text = Localized(hintKey);
        inputLabel.text = Localized(inputKey);

        options.Clear();
        requirementsText.text = "";
        confirmButton.onClick.RemoveAllListeners();
        cancelButton.onClick.RemoveAllListeners();
        confirmButton.gameObject.SetActive(false);
        cancelButton.gameObject.SetActive(false);

        gameObject.SetActive(true);
    }

    public void AddCancelButton()
    {
        cancelButton.gameObject.SetActive(true);
        cancelButton.onClick.AddListener(() => Close());
    }

    public void AddConfirmButton(Action onConfirm, string tooltipKey)
    {
        confirmButton.gameObject.SetActive(true);
        if (confirmTooltip != null)
            confirmTooltip.description_key = tooltipKey;
        confirmButton.onClick.AddListener(() =>
        {
            if (!CanConfirm())
                return;
            Close();
            onConfirm?.Invoke();
        });
        Refresh();
    }

    /// <summary>
    /// Adds a requirement; its text is listed while the condition fails.
    /// </summary>
    public void AddOption(string key, Func<bool> condition)
    {
        options.Add(new KeyValuePair<string, Func<bool>>(key, condition));
        Refresh();
    }

    public string GetText()
    {
        return inputField.text;
    }

    public void SetText(string text)
    {
        inputField.text = text;
    }

    /// <summary>
    /// A map name must keep at least MINIMUM_NAME_CHARACTER_COUNT characters once converted.
    /// </summary>
    public bool TryNameMap()
    {
        string name = GetText();
        return !string.IsNullOrEmpty(name) && name.ReplaceUnityAscii().Length >= LocalData.MINIMUM_NAME_CHARACTER_COUNT;
    }

    public void Update()
    {
        Refresh();
    }

    public bool CanConfirm()
    {
        if (hasInput && string.IsNullOrEmpty(inputField.text))
            return false;
        foreach (KeyValuePair<string, Func<bool>> option in options)
        {
            if (!option.Value())
                return false;
        }
        return true;
    }

    public void Refresh()
    {
        string unmet = "";
        if (hasInput && string.IsNullOrEmpty(inputField.text) && !string.IsNullOrEmpty(missingInputKey))
            unmet += Localized(missingInputKey) + "\n";
        foreach (KeyValuePair<string, Func<bool>> option in options)
        {
            if (!option.Value())
                unmet += Localized(option.Key) + "\n";
        }
        requirementsText.text = unmet.TrimEnd('\n');
        confirmButton.interactable = CanConfirm();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public string Localized(string key)
    {
        return LocalEditorLib.GetLocalizedOrKeyText(key, false, null, false, "");
    }
}
