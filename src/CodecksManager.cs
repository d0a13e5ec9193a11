/*
 * Collects feedback data and submits it as a card through the attached card creator. The capture
 * coroutine restores the previous screen layout, waits for the end of the frame, takes a
 * screenshot and encodes it as a JPG. It then switches to the feedback layout and gathers the
 * screenshot together with each named save file that exists. SubmitReport sends that collection,
 * so a capture must finish before a report is submitted.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Codecks.Runtime;
using UnityEngine;
using CodecksCardCreator = Codecks.Runtime.CodecksCardCreator;

[RequireComponent(typeof(CodecksCardCreator))]
public class CodecksManager : BasicManager<CodecksManager>
{
    [SerializeField] List<string> _saveFilenames = new List<string>();
    
    private CodecksCardCreator _cardCreator;
    /// <summary>
    /// Owned here; each new capture, and OnDestroy, releases the previous texture.
    /// </summary>
    public Texture2D ScreenCapture { get; private set; }

    public void CaptureDataAndShowFeedbackForm() => StartCoroutine(CaptureDataAndShowFeedbackFormRoutine());

    public void SubmitReport(string text, string email, CodecksCardCreator.CardCreationResultDelegate resultCallback)
    {
        _cardCreator.CreateNewCard(text, _files, CodecksCardCreator.CodecksSeverity.Unknown, email, resultCallback);
    }
    
    private Dictionary<string, (byte[] contents, CodecksCardCreator.CodecksFileType type)> _files;
    
    public override void Awake()
    {
        base.Awake();
        _cardCreator = GetComponent<CodecksCardCreator>();
    }
    
    public override void OnDestroy()
    {
        ClearScreenCapture();
    }

    private IEnumerator CaptureDataAndShowFeedbackFormRoutine(int quality = 75)
    {
        ScreenManager.instance.ReturnToPreviousLayout();
        // Waiting for the end of the frame lets the restored layout render before the screenshot
        // is taken.
        yield return new WaitForEndOfFrame();
        
        ClearScreenCapture();
        
        ScreenCapture = UnityEngine.ScreenCapture.CaptureScreenshotAsTexture();
        // The quality is on Unity's 1 to 100 JPG scale and defaults to 75.
        var jpg = ScreenCapture.EncodeToJPG(quality);

        ScreenManager.instance.SetToLayout(ScreenModeLeft.feedback, ScreenModeRight.feedback);
        
        _files = new Dictionary<string, (byte[] contents, CodecksCardCreator.CodecksFileType type)>();
        _files["screenshot.jpg"] = (jpg, CodecksCardCreator.CodecksFileType.Jpg);

        // Null names in the list are skipped, and missing files only log a warning.
        foreach (string filename in _saveFilenames.Where(x => x != null))
        {
            AddSaveFile(_files, filename);
        }
    }
    
    private void ClearScreenCapture()
    {
        if (ScreenCapture != null)
        {
            Destroy(ScreenCapture);
            ScreenCapture = null;
        }
    }

    private static void AddSaveFile(Dictionary<string, (byte[] contents, CodecksCardCreator.CodecksFileType type)> files, string filename)
    {
        string fromFile = Path.Combine(ScopeManager.instance.PersistentDataPath, filename);
        if (File.Exists(fromFile))
        {
            byte[] saveFileBytes = File.ReadAllBytes(fromFile);
            // Each save file is attached under its bare file name as text.
            files[filename] = (saveFileBytes, CodecksCardCreator.CodecksFileType.Text);
        }
        else
        {
            Debug.LogWarning($"Failed to add {filename} to feedback report. File does not exist");
        }
    }
}
