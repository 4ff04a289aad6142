/*
 * retry runs onAction up to retryCount times and returns true on the first run without an
 * exception, logging each exception. If every try fails, onFailed runs when given, and false is
 * returned.
 */
using UnityEngine;
using System;

public class CommonUtil
{
    public static bool retry(Action onAction, Action onFailed, int retryCount)
    {
        // A retryCount of zero or less skips onAction and goes straight to onFailed.
        for (int i = 0; i < retryCount; i++)
        {
            try
            {
                onAction();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        if (onFailed != null)
        {
            onFailed();
        }
        return false;
    }
}
