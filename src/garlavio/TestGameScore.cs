/*
 * GameScore keeps a named score record in PlayerPrefs under keys built from the name, and Submit
 * updates the last score, best score and new-best flag. TestGameScore runs it through a fixed
 * series of scores and logs each result.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace garlavio
{
    public class GameScore
    {
        public readonly string Name;

        public int LastScore {
            get { return PlayerPrefs.GetInt(Name + "_LastScore", 0); }
            private set { PlayerPrefs.SetInt(Name + "_LastScore", value); }
        }

        public bool IsNewBestScore {
            get { return PlayerPrefs.GetInt(Name + "_IsNewBestScore", 0) == 1; }
            private set { PlayerPrefs.SetInt(Name + "_IsNewBestScore", (value) ? 1 : 0); }
        }

        public int BestScore {
            get { return PlayerPrefs.GetInt(Name + "_BestScore", 0); }
            private set { PlayerPrefs.SetInt(Name + "_BestScore", value); }
        }

        private GameScore(string Name)
        {
            this.Name = Name;
        }

        public static GameScore Build(String name)
        {
            return new GameScore(name);
        }

        public void Submit(int score)
        {
            this.LastScore = score;
            // The check is strictly greater, so tying the best score does not count as a new best.
            if(score > this.BestScore)
            {
                this.IsNewBestScore = true;
                this.BestScore = score;
            } else
            {
                this.IsNewBestScore = false;
            }
        }        
    }
    public class TestGameScore : MonoBehaviour
    {
        void Start()
        {
            // Values persist across runs. Starting from empty prefs: 14 gives best 14 and true, 5
            // gives false, 63 gives best 63 and true, and 58 and 0 give false with best 63. On
            // later runs all five print false.
            var score = GameScore.Build("Archer");
            score.Submit(14);
            CLog.Log("Score " + score.LastScore + "\tBest " + score.BestScore + "\t" + score.IsNewBestScore);
            score.Submit(5);
            CLog.Log("Score " + score.LastScore + "\tBest " + score.BestScore + "\t" + score.IsNewBestScore);
            score.Submit(63);
            CLog.Log("Score " + score.LastScore + "\tBest " + score.BestScore + "\t" + score.IsNewBestScore);
            score.Submit(58);
            CLog.Log("Score " + score.LastScore + "\tBest " + score.BestScore + "\t" + score.IsNewBestScore);
            score.Submit(0);
            CLog.Log("Score " + score.LastScore + "\tBest " + score.BestScore + "\t" + score.IsNewBestScore);
        }

        void Update()
        {

        }
    }
}
