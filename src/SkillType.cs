/*
 * Two skill kinds: Combat is 0 and Passive is 1.
 */
using UnityEngine;

public enum SkillType
{
    Combat,
    Passive
}
