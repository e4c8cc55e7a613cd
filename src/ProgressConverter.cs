/*
 * Scales progress by ten between a float and a stored int, for example 2.3 is stored as 23 and
 * read back as 2.3.
 */
using UnityEngine;

public static class ProgressConverter
{
    public static float ConvertForUse(int value)
    {
        return 0.1f * value;
    }

    public static int ConvertForStorage(float value)
    {
        return Mathf.RoundToInt(value * 10);
    }

    public static float GetEntryParcours(float value)
    {
        return value;
    }
}
