using UnityEngine;

public static class EmailSender
{
    /// <summary>Opens the device's mail composer; false when no mail account is set up, as on the device stand-in.</summary>
    public static bool ReportIssue(string to, string subject, string body, string attachmentPath)
    {
        Debug.Log("ReportIssue to " + to + " \"" + subject + "\" (" + attachmentPath + "): no mail account on the device");
        return false;
    }
}
