/*
 * Runs the ranking screen. It looks up a fixed ranking entry by a constant id, and on each show
 * starts a coroutine that fetches all, this-week and last-week rankings in turn. Each response is
 * handed to the RankingView attached to the ScrollView child.
 */
using UnityEngine;
using System.Collections;

public class HomeRankingScreen : ScreenBase {
	private readonly int LOBI_RANKING_ID = 1000;
	private UIPanel m_RankingTopPanel;
	
	// Ranking
	private RankingView m_RankingView; public RankingView rankingView { get { return m_RankingView ; } }
	
	// Footer
	private FooterMenu m_Footer; public FooterMenu footer { get { return m_Footer; } }
	private CommonBg m_CommonBg;
	
	protected override void Awake () {
		base.Awake();
		m_RankingTopPanel = transform.FindChild("RankingTop").GetComponent<UIPanel>();
		Transform rankingBg = m_RankingTopPanel.transform.FindChild("Ranking");
		m_RankingView = rankingBg.transform.FindChild("ScrollView").gameObject.AddComponent<RankingView>();
		
		m_CommonBg = GameObject.Find("CommonCommonBgSD.psd").GetComponent<CommonBg>();
		m_Footer = GameObject.Find ( "CommonFooterMenuSD.psd" ).GetComponent<FooterMenu>();
	}
	
	public void setup () {
		// Needs Awake to have run first, since rankingView is assigned there.
		FixedRankingData.Param lobiRankingData = calvonor.SingletonMono<FixedData>.instance.rankingData.findFromRankingId(LOBI_RANKING_ID);
		
		// setup ranking data
		rankingView.setupRanking(lobiRankingData.rankingId);
		rankingView.setupScrollview();
	}
	
	public override void showCaption () {
		base.showCaption ();
		
		captionRoot.homeRankingCaption.show ( this , null);
	}
	
	public override void showScreen () {
		m_CommonBg.show (1);
		
		base.showScreen ();
		
		// get ranking
		StartCoroutine(getRanking());
		
		// scrollview position reset
		rankingView.scrollview.RestrictWithinBounds (true);
		// StartCoroutine returns at the coroutine's first yield, so this scroll reset runs while
		// the requests are still pending.
		rankingView.scrollview.MoveRelative (Vector3.zero);
		
		HelpMessage footerMessageCtrl = m_Footer.footerMessage;
		footerMessageCtrl.loadMessage("MSG_FOOTER_HOME_RANKING");
	}
	
	public override void hideScreen () {
		m_CommonBg.hide();
		base.hideScreen();
	}
	
	//--------------------------------------
	
	public IEnumerator getRanking () {
		FixedRankingData.Param lobiRankingData = calvonor.SingletonMono<FixedData>.instance.rankingData.findFromRankingId(LOBI_RANKING_ID);
		// Formatted to at least four digits; for example, 7 becomes "0007".
		string rankingId = lobiRankingData.rankingId.ToString("0000");
		Lobi lobi = calvonor.SingletonMono<Lobi>.instance;

		// Get Ranking
		yield return StartCoroutine(lobi.getAll(rankingId, setProfile));
		// Each step checks pushDialogDispose, and once it is set the chain stops and the later
		// requests are skipped.
		if ( calvonor.SingletonMono<Lobi>.instance.pushDialogDispose ) yield break;
		yield return StartCoroutine(lobi.getRankingThisWeek(rankingId, setThisWeekRanking));
		if ( calvonor.SingletonMono<Lobi>.instance.pushDialogDispose ) yield break;
		yield return StartCoroutine(lobi.getRankingLastWeek(rankingId, setLastWeekRanking));
		if ( calvonor.SingletonMono<Lobi>.instance.pushDialogDispose ) yield break;
	}
	
	/// <summary>
	/// Each callback waits for the matching RankingView setup coroutine to finish.
	/// </summary>
	private IEnumerator setThisWeekRanking(Kayac.Lobi.Data.RankingResponceData data){
		yield return StartCoroutine(rankingView.setupSelfWeekRanking(data));
	}
	
	private IEnumerator setLastWeekRanking(Kayac.Lobi.Data.RankingResponceData data){
		yield return StartCoroutine(rankingView.setupSelfLastWeekRanking(data));
	}
	
	private IEnumerator setProfile(Kayac.Lobi.Data.RankingResponceData data){
		yield return StartCoroutine(rankingView.setupProfile(data));
	}
}
