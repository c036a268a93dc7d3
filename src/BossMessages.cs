/*
 * Messages without payload; listeners are chosen by the message type alone.
 */
using UnityEngine;
using garlavio;

public class HitBossMsg : Message
{
    public HitBossMsg() {}
}

public class SkillHitBossMsg : Message
{
    public SkillHitBossMsg() {}
}

public class BossReadyAttackMsg : Message
{
    public BossReadyAttackMsg() {}
}
