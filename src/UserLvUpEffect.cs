/// <summary>
/// Level-up effect type that adds no members, so playEffect and isPlaying come entirely from
/// EffectBase.
/// </summary>
public class UserLvUpEffect : EffectBase {
}
