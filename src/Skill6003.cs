using UnityEngine;

// G P ０ １ ０
public class Skill6003 : SkillInstantDeath
{
}
