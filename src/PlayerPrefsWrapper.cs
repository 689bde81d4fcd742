/*
 * Passes calls straight through to Unity's PlayerPrefs and adds read-modify-write increment
 * helpers. Each getter takes a default, so a missing key reads as 0, 0f or an empty string unless
 * the caller passes another value.
 */
using UnityEngine;

public class PlayerPrefsWrapper 
{
    public static void SetInt(string key, int value) 
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static void SetString(string key, string value) 
    {
        PlayerPrefs.SetString(key, value);
    }

    public static int GetInt(string key, int defaultValue = 0) 
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static float GetFloat(string key, float defaultValue = 0f) 
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static string GetString(string key, string defaultValue = "") 
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void IncInt(string key, int increment) 
    {
        // A missing key counts as 0, so IncInt on an absent key with an increment of 1 stores 1.
        SetInt(key, GetInt(key) + increment);
    }

    public static void IncFloat(string key, float increment) 
    {
        SetFloat(key, GetFloat(key) + increment);
    }

	public static void Save()
	{
		// Writes the pending PlayerPrefs changes to disk; the setters only change the values held
		// in memory.
		PlayerPrefs.Save();
    }

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}
}
