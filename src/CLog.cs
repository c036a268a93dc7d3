using UnityEngine;

/// <summary>
/// Log lines named after the context's type. Log prints only while Builder.Infor.Debug is on;
/// warnings and errors always print.
/// </summary>
public static class CLog
{
    public static void Log(string message)
    {
        if (garlavio.Builder.Infor.Debug)
        {
            Debug.Log(message);
        }
    }

    public static void Log(object context, string message)
    {
        Log(context.GetType().Name + ": " + message);
    }

    public static void Warn(object context, string message)
    {
        Debug.LogWarning(context.GetType().Name + ": " + message);
    }

    public static void Err(object context, string message)
    {
        Debug.LogError(context.GetType().Name + ": " + message);
    }
}
