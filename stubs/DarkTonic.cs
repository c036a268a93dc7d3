// Stand-in for the audio manager (DarkTonic.MasterAudio): there is no sound here; each sound asked
// for is recorded and printed by its name.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static readonly List<string> Played = new List<string>();

        public static void PlaySound(string sType)
        {
            Played.Add(sType);
            Engine.Print("SOUND: " + sType);
        }
    }
}
