/// <summary>
/// Guide step kinds numbered 0 to 4; LuckyBoxType below starts at 1.
/// </summary>
public enum GuideType : int
{
	StateMent = 0,
	Jump,
	Skill,
	Jump2,
	Jump3
};

public enum LuckyBoxType : int
{
	/// <summary>
	/// 三星宝箱
	/// </summary>
	threeStarBox = 1,
	luckyStarBox,
	fiveStarBox,
}
