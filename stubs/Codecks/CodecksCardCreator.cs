// Stand-in for Codecks: each feedback card is written, with its text and attached files, into its own folder under Application.persistentDataPath, and the result is reported to the caller.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Codecks.Runtime
{
    public class CodecksCardCreator : MonoBehaviour
    {
        public enum CodecksFileType
        {
            Jpg,
            Text,
        }

        public enum CodecksSeverity
        {
            Unknown,
        }

        public delegate void CardCreationResultDelegate(bool success, string result);

        /// <summary>
        /// Writes card.txt (severity, email, then the text) and every file beside it, then reports
        /// success with the card's folder, or failure with the reason.
        /// </summary>
        public void CreateNewCard(string text, Dictionary<string, (byte[] contents, CodecksFileType type)> files, CodecksSeverity severity, string userEmail, CardCreationResultDelegate resultCallback)
        {
            string folder = Path.Combine(Application.persistentDataPath, "codecks-cards", DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            try
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "card.txt"), $"Severity: {severity}\nEmail: {userEmail}\n\n{text}");
                if (files != null)
                {
                    foreach (var file in files)
                    {
                        File.WriteAllBytes(Path.Combine(folder, Path.GetFileName(file.Key)), file.Value.contents);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                resultCallback?.Invoke(false, e.Message);
                return;
            }
            resultCallback?.Invoke(true, folder);
        }
    }
}
