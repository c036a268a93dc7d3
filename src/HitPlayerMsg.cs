/*
 * Message carrying the damage an enemy deals, stored in Hp.
 */
using UnityEngine;

public class HitPlayerMsg : garlavio.Message {
		public readonly int Hp;
		public HitPlayerMsg(int hp) {
		Hp = hp;
	}
}
