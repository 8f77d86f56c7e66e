/// <summary>
/// The two reward kinds: a second chance or an extra supershot.
/// </summary>
public enum RewardType
{
    SecondChance,
    ExtraSupershot
}
