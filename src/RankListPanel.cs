/*
 * Shows four leaderboards in tabs, matching the level, star, score and hurt values. On show,
 * RankListPanel requests up to 20 entries per board, on Android only. Each callback sorts the
 * returned users into per-tab lists by score tag. It also records the player's own rank and score
 * when a user id matches the device id. After the fourth callback the panel builds RankBar rows,
 * selects the tab passed in _data and logs which tab opened. UpdatePanel runs after every callback
 * and tab click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RankBar : MonoBehaviour
{
	public Image[] m_imgCup;
	public Text m_txRank;
	public Text m_txName;
	public Text m_txCount;
	public Image m_imgBg;

	public void InitView(int rank, int type, SingleRankInfo info, bool isHideBg)
	{
		// All cups start hidden, and at most one is shown below.
		int cupNum = m_imgCup.Length;
		for (int i = 0; i < cupNum; ++i)
		{
			m_imgCup[i].gameObject.SetActive(false);
		}

		m_txRank.text = rank.ToString();
		m_txName.text = info.m_name;

		// Type 0 to 3 selects the level, star, score or hurt value; any other type leaves the
		// count text unchanged.
		switch (type)
		{
			case 0:
				m_txCount.text = info.m_levelValue.ToString();
				break;
			case 1:
				m_txCount.text = info.m_starValue.ToString();
				break;
			case 2:
				m_txCount.text = info.m_scoreValue.ToString();
				break;
			case 3:
				m_txCount.text = info.m_hurtValue.ToString();
				break;
		}

		// Ranks up to the cup count show a cup instead of the number. With three cups, rank 2
		// shows m_imgCup[1], and rank 4 keeps its text.
		if (rank - 1 < cupNum)
		{
			m_imgCup[rank - 1].gameObject.SetActive(true);
			m_txRank.gameObject.SetActive(false);
		}

		// A hidden background is drawn with a fully transparent color.
		if (isHideBg)
		{
			m_imgBg.color = new Color(0, 0, 0, 0);
		}
	}

	public void InitView(KTUser user, bool isHideBg)
	{
		int cupNum = m_imgCup.Length;
		for (int i = 0; i < cupNum; ++i)
		{
			m_imgCup[i].gameObject.SetActive(false);
		}

		m_txRank.text = user.rank.ToString("0");
		m_txName.text = user.nickname;
		m_txCount.text = user.score;

		if ((int)user.rank - 1 < cupNum)
		{
			m_imgCup[(int)user.rank - 1].gameObject.SetActive(true);
			m_txRank.gameObject.SetActive(false);
		}

		if (isHideBg)
		{
			m_imgBg.color = new Color(0, 0, 0, 0);
		}
	}
}

public class RankListPanel : BasePanel
{
	private const int TAG_COUNT = 4;

	public RankBar m_bar;

	/// <summary>
	/// Indexed by tab 0 to 3, in the same order as TAG_TEXT, TAG_ID and RANK_ID.
	/// </summary>
	public Toggle[] m_tg = new Toggle[4];
	public Transform[] m_range = new Transform[4];
	public Transform[] m_content = new Transform[4];
	public Text[] m_txContent;
	public Text m_txMyRank;
	public Text m_txMyCount;

	private string[] TAG_TEXT = new string[] { "闯关数", "总星数", "分数", "伤害" };

	private List<SingleRankInfo> _rankList = new List<SingleRankInfo>();
	private SingleRankInfo _myInfo;
	/// <summary>
	/// These stay 0 for a tab when the player is not among the returned entries.
	/// </summary>
	private int[] _myRank = new int[4];
	private int[] _myCount = new int[4];

	private const int maxCount = 20;
	private const int topCount = 5;

	const int DELTA_POS_Y = 7;
	/// <summary>
	/// Counts leaderboard callbacks; the rows are built when it reaches TAG_COUNT, and then it
	/// resets to 0.
	/// </summary>
	int callBackCount = 0;
	private string[] TAG_ID = new string[] { "闯关排行", "星数排行", "无尽排行", "BOSS排行" };
	private List<KTUser>[] _KTRankList = new List<KTUser>[4];
	private string[] RANK_ID = new string[] { "CG_01", "XS_02", "WJ_03", "BS_04" };

	public override void ShowUI()
	{
		base.ShowUI();
		InitView();
		_dgtBackKey = OnClickBtBack;
		BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = false;
	}

	private void InitView()
	{
		m_bar.gameObject.SetActive(false);

		//init list
		for (int i = 0; i < TAG_COUNT; ++i)
		{
			_KTRankList[i] = new List<KTUser>();
		}

		//发送4组请求
		for (int i = 0; i < TAG_COUNT; ++i)
		{
			// On other platforms no request is sent, so no callback arrives and no rows are built.
			if (Application.platform == RuntimePlatform.Android)
			{
				KTPlayLeaderboard.GlobalLeaderboard(RANK_ID[i], 0, maxCount, this, onGlobalLeaderboard);
			}
		}

	}

	void onGlobalLeaderboard(string param)
	{
		KTPlayLeaderboard.KTLeaderboardCallbackParams result = new KTPlayLeaderboard.KTLeaderboardCallbackParams(param);

		switch (result.leaderboardEventResult)
		{
			case KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.GLOBAL_LEADERBOARD_SCORE:
				{
					KTPlayLeaderboard.KTLeaderboardPaginator globalLeaderboardPaginator = result.globalLeaderboardPaginator;
					ArrayList userList = globalLeaderboardPaginator.items;
					int userCount = userList.Count;
					for (int i = 0; i < userCount; i++)
					{
						KTUser user = (KTUser)userList[i];
						int rankIndex = -1;
						// Users are routed by their score tag, not by which request returned them.
						// An unknown tag leaves rankIndex at -1, and that user is dropped.
						switch (user.scoreTag)
						{
							//是否放到KTRankList中
							case "闯关排行":
								rankIndex = 0;
								_KTRankList[rankIndex].Add(user);
								break;
							case "星数排行":
								rankIndex = 1;
								_KTRankList[rankIndex].Add(user);
								break;
							case "无尽排行":
								rankIndex = 2;
								_KTRankList[rankIndex].Add(user);
								break;
							case "BOSS排行":
								rankIndex = 3;
								_KTRankList[rankIndex].Add(user);
								break;
						}
						//必须对应标签 并且是自己
						if (rankIndex != -1 && user.gameUserId == TalkingDataGA.GetDeviceId())
						{
							_myRank[rankIndex] = (int)user.rank;
							_myCount[rankIndex] = int.Parse(user.score);
						}
					}
				}
				break;
			default:
				break;
		}

		// Every callback counts, whatever its event, so a callback that carries no scores still
		// moves the count toward building rows.
		callBackCount++;
		//四组是否完成
		if (callBackCount == TAG_COUNT)
		{
			ShowRankBar();
			callBackCount = 0;
		}

		UpdatePanel();
	}
	void ShowRankBar()
	{
		for (int i = 0; i < TAG_COUNT; ++i)
		{
			int index = 0;
			int listCount = _KTRankList[i].Count;
			for (int j = 0; j < listCount; ++j)
			{
                RankBar go = Instantiate(m_bar.gameObject).GetComponent<RankBar>();
                go.gameObject.SetActive(true);
                go.transform.SetParent(m_content[i], false);
				
				// Alternate rows drop their background: positions 0, 2 and 4 keep it, while 1, 3
				// and 5 hide it.
				bool isHideBg = (index % 2 == 0) ? false : true;
				go.InitView(_KTRankList[i][j], isHideBg);
				++index;
			}
		}
		// When set, _data holds the RankType of the tab to open.
		if (_data != null)
		{
			RankType rankType = (RankType)(int)_data;
			m_tg[(int)rankType].isOn = true;
		}
		for (int i = 0; i < TAG_COUNT; i++)
		{
			if (m_tg[i].isOn == true)
			{
				SDKManager.GetSDKManager().TDGAAddEvent("玩家打开排行榜", "标签ID", TAG_ID[i]);
				break;
			}
		}
	}
	public void OnClickTag(int index)
	{
		if (m_tg[index].isOn)
		{
			// The selected tab is raised by DELTA_POS_Y and lowered by the same amount when it is
			// deselected.
			m_tg[index].transform.localPosition += new Vector3(0, DELTA_POS_Y, 0);
		}
		else
		{
			m_tg[index].transform.localPosition -= new Vector3(0, DELTA_POS_Y, 0);
		}
		UpdatePanel();

		BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("PLAY_EFFECT", new MicData(AudioDefine.btn_Normal));
	}

	public void OnClickBtBack()
	{
		BaseAllSceneSingleton<PlayerData>.GetInstance().m_canScroll = true;

		// Scrolling is re-enabled first. The panel is destroyed only in the close-door callback,
		// and the door is then opened again.
		BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "close", () =>
		{
			BaseAllSceneSingleton<UIMgr>.GetInstance().DestroyPanel("rankListPanel");

			BaseAllSceneSingleton<UIMgr>.GetInstance().ShowDoor(BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene.transform.parent, "open",null,0.1f);
		});
	}

	private void UpdatePanel()
	{
		int index = 0;
		for (int i = 0; i < TAG_COUNT; ++i)
		{
			m_range[i].gameObject.SetActive(m_tg[i].isOn);
			m_tg[i].interactable = !m_tg[i].isOn;

			// index ends as the last selected tab, or 0 when no toggle is on.
			index = (m_tg[i].isOn) ? i : index;
		}

		for (int i = 0; i < 2; i++)
		{
			m_txContent[i].text = TAG_TEXT[index];
		}
		m_txMyRank.text = _myRank[index].ToString();
		m_txMyCount.text = _myCount[index].ToString();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		_rankList.Remove(_myInfo);
	}
}
