/*
 * Holds app-wide settings (background sprites by id, timing values and flags) in a
 * ScriptableObject reached through a static Instance.
 */
using garlavio;
using UnityEngine;

[System.Serializable]
public class BackgroundConfig
{
    public string Id;
    public Sprite Background;
    
}

public class AppSetting : ScriptableObject
{
    private static AppSetting instance;
    public BackgroundConfig[] Backgrounds;
    public float AnimPeriod;
    public float CoolDown;
    public bool checkSurrender;
    public bool checkImmortal;
    public float delayAttackTime;



    public static AppSetting Instance
    {
        get
        {
            if (instance == null)
            {
                // Built once on first access through Utility.CreateInstanceForSetting, then cached
                // in the static field for later calls.
                instance = Utility.CreateInstanceForSetting<AppSetting>();   
            }
            return instance;
        }
    }
}
