/*
 * Lists characters as id, game prefab, UI prefab and unlock flag, in a ScriptableObject whose
 * single instance is built on first access to Instance and then cached.
 */
using garlavio;
using UnityEngine;

[System.Serializable]
public class CharacterConfig
{
    public string Id;
    public GameObject CharacterPrefab;
    public GameObject CharacterUIPrefab;
    public bool unlockCharacter;
    

    
}

public class CharacterSetting : ScriptableObject
{
    private static CharacterSetting instance;
    public CharacterConfig[] Character;
    public static CharacterSetting Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Utility.CreateInstanceForSetting<CharacterSetting>();   
            }
            return instance;
        }
    }
}
