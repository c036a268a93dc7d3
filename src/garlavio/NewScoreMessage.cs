/*
 * Message type carrying one integer score, fixed at construction.
 */
using UnityEngine;

namespace garlavio
{
    public class NewScoreMessage : Message
    {
        public readonly int Score;

        public NewScoreMessage(int score)
        {
            Score = score;
        }
    }

}
