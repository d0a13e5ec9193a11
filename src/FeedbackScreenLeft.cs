/*
 * Drives a feedback form that switches between an input panel and a status panel. Enabling shows
 * the form and wires the buttons. Submitting hides the form, shows a "submitting" status and
 * passes the text, with platform and version details appended, to CodecksManager. The result
 * callback picks the success or failure status and reveals the continue button. That button leaves
 * the screen after a success or returns to the form after a failure. Disabling clears both inputs
 * and removes every listener that OnEnable added.
 */
using System;
using Codecks.Runtime;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class FeedbackScreenLeft : MonoBehaviour
{
    [Header("Form")]
    [SerializeField] private GameObject _formPanel;
    [SerializeField] private TMP_InputField _textInput;
    [SerializeField] private TMP_InputField _emailInput;
    [SerializeField] private UIButton _cancelButton;
    [SerializeField] private UIButton _submitButton;
    [SerializeField, Min(0)] private int _minCharacterCount = 10;
    [Header("Status")]
    [SerializeField] private GameObject _statusPanel;
    [SerializeField] private LocalizedDisplay _statusLocalizedDisplay;
    [SerializeField] private UIButton _continueButton;
    [SerializeField] private string _submittingStatusLocalizedStringID = "ui-feedback-status-submitting";
    [SerializeField] private string _submissionSuccessfulLocalizedStringID = "ui-feedback-status-successful";
    [SerializeField] private string _submissionFailedLocalizedStringID = "ui-feedback-status-failed";

    private bool _wasSubmissionSuccessful;
    
    private void OnEnable()
    {
        _formPanel.SetActive(true);
        // Evaluates the current text once, so the submit button starts in the right state before
        // any edit fires the listener.
        OnTextChanged(_textInput.text);
        _textInput.onValueChanged.AddListener(OnTextChanged);
        _cancelButton.button.onClick.AddListener(OnCancelButtonClicked);
        _submitButton.button.onClick.AddListener(OnSubmitButtonClicked);
        
        _statusPanel.SetActive(false);
        // Continue stays hidden until ResultCallback runs, so the status panel cannot be left
        // while the submission is pending.
        _continueButton.gameObject.SetActive(false);
        _continueButton.button.onClick.AddListener(OnContinueButtonClicked);
    }
    
    private void OnDisable()
    {
        // Clearing the inputs here means the form starts empty the next time the screen is
        // enabled.
        _textInput.text = string.Empty; 
        _emailInput.text = string.Empty;
        _textInput.onValueChanged.RemoveListener(OnTextChanged);
        _cancelButton.button.onClick.RemoveListener(OnCancelButtonClicked);
        _submitButton.button.onClick.RemoveListener(OnSubmitButtonClicked);
        _continueButton.button.onClick.RemoveListener(OnContinueButtonClicked);
    }
    
    private void OnTextChanged(string text)
    {
        // The comparison is strict: with the default minimum of 10, a 10-character text keeps
        // submit disabled and an 11-character text enables it.
        _submitButton.IsInteractable = text.Length > _minCharacterCount;
    }
    
    private void OnCancelButtonClicked()
    {
        ScreenManager.instance.ReturnToPreviousLayout();
    }
    
    private void OnSubmitButtonClicked()
    {
        _formPanel.SetActive(false);
        SetStatusText(_submittingStatusLocalizedStringID);
        _statusPanel.SetActive(true);
        // The two newlines separate the player's text from the fenced metadata block that follows.
        var feedback = _textInput.text + "\n\n";
        feedback += GetMetaText();
        
        CodecksManager.instance.SubmitReport(feedback,_emailInput.text, ResultCallback);
    }
    
    private void OnContinueButtonClicked()
    {
        if (_wasSubmissionSuccessful)
        {
            ScreenManager.instance.ReturnToPreviousLayout();
            // Resetting the flag here means it does not carry over into the next visit to the
            // screen.
            _wasSubmissionSuccessful = false;
        }
        else
        {
            // After a failure the form is shown again with its text still filled in, so the player
            // can retry.
            _statusPanel.SetActive(false);
            _formPanel.SetActive(true);
        }
    }
    
    private void ResultCallback(bool success, string result)
    { 
        // Stored so OnContinueButtonClicked knows whether to leave or go back to the form; the
        // result string is not used.
        _wasSubmissionSuccessful = success;
        SetStatusText(_wasSubmissionSuccessful ? _submissionSuccessfulLocalizedStringID : _submissionFailedLocalizedStringID);
        _continueButton.gameObject.SetActive(true);
    }
    
    private void SetStatusText(string localizedStringID)
    {
        _statusLocalizedDisplay.localizedStringID = localizedStringID;
        _statusLocalizedDisplay.RefreshDisplayText();
    }
    
    private static string GetMetaText()
    {
        // Builds a block fenced by triple backticks that holds the running platform and
        // Application.version, and appends it to every report.
        var stringBuilder = new System.Text.StringBuilder();
        stringBuilder.AppendLine("```");
        stringBuilder.AppendLine("Platform: " + Application.platform);
        stringBuilder.AppendLine("App Version: " + Application.version);
        stringBuilder.AppendLine("```");
        return stringBuilder.ToString();
    }
}
