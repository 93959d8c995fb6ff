using UnityEngine;

public static class EmailSender
{
    /// <summary>The device's mail plugin (the device stand-in has none: no mail account, so nothing is sent).</summary>
    private const string MailPlugin = "com.example.jigsawpuzzle.EmailSender";

    /// <summary>Opens the device's mail composer; false when no mail account is set up.</summary>
    public static bool ReportIssue(string to, string subject, string body, string attachmentPath)
    {
        Debug.Log("ReportIssue to " + to + " \"" + subject + "\" (" + attachmentPath + ")");
        using (var mail = new AndroidJavaClass(MailPlugin))
        {
            return mail.CallStatic<bool>("reportIssue", to, subject, body, attachmentPath);
        }
    }
}
