/// <summary>
/// Names content id 4004 as its only member.
/// </summary>
public enum ContentsType
{
	CT_4004 = 4004
}
