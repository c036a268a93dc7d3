/*
 * ScriptableObject holding the screen and dialog lists, the first-screen index, the default dialog
 * shadow alpha and the ScreenHunter switch, reached through a static instance that is created
 * lazily.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace garlavio
{
    public class SceneSetting : ScriptableObject
    {
        private static SceneSetting instance;
        public static SceneSetting Instance {
            get {
                if (instance == null)
                {
                    instance = Utility.CreateInstanceForSetting<SceneSetting>();
                }

                return instance;
            }
        }

        public List<GameScreen> Screens;
        public List<GameDialog> Dialogs;

        public int FirstScreenIndex = -1;
        /// <summary>
        /// Returns the name at FirstScreenIndex, or null when the index is out of range, as it is
        /// with the default -1.
        /// </summary>
        public string FirstScreen {
            get {
                if(this.FirstScreenIndex >= 0 && this.FirstScreenIndex < this.Screens.Count)
                {
                    return this.Screens[this.FirstScreenIndex].Name;
                }
                return null;
            }
        }

        [Range(0, 1)]
        public float DefaultAlphaShadow = 0.4f;
        public bool ScreenHunter = true;
    }
}
