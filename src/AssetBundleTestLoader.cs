/*
 * Test harness whose public methods each ask one of the inspector-assigned CardImageLoader fields
 * to load the icon, card or whole image for m_CardId; the icon methods send the same request twice
 * in a row.
 */
using UnityEngine;

public class AssetBundleTestLoader : MonoBehaviour {
	public CardImageLoader m_Card;
	public CardImageLoader m_Card2;
	public CardImageLoader m_Icon;
	public CardImageLoader m_Icon2;
	public CardImageLoader m_Pose;
	public CardImageLoader m_Pose2;
	public int m_CardId;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void updataIcon(){
		m_Icon.loadIconImage(m_CardId);
		m_Icon.loadIconImage(m_CardId);
	}
	public void updataIcon2(){
		m_Icon2.loadIconImage(m_CardId);
		m_Icon2.loadIconImage(m_CardId);
	}
	public void updateCard(){
		m_Card.loadCardImage(m_CardId);
	}
	public void updateCard2(){
		m_Card2.loadCardImage(m_CardId);
	}
	public void updatePose(){
		m_Pose.loadWholeImage(m_CardId);
	}
	public void updatePose2(){
		m_Pose2.loadWholeImage(m_CardId);
	}
}
