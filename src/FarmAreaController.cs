/*
 * Finds the Block01-style children and gives each a BlockObject with a zero-based id. It hides the
 * shared Growth and GrowthGauge templates and then initializes each block, so ids are set before
 * BlockObject.initialize reads them.
 */
using UnityEngine;

public class FarmAreaController : MonoBehaviour {

	public BlockObject[] blocks;
	
	private GameObject m_Growth;
	private GameObject m_GrowthGauge;
	
	public void setTutorial(bool value)
	{
		for (int i = 0; i < blocks.Length; i++) {
			// Tutorial mode disables the tap colliders of the block buttons.
			blocks[i].m_Button.setColliderEnaibled(!value);
		}
	}
	public void initialize()
	{
		blocks = new BlockObject[GlobalDefine.FARM_BLOCK_CAP];
		
		for (int i = 0 ;i < GlobalDefine.FARM_BLOCK_CAP ; i++)
		{
			// Names are 1-based with two digits: i=0 gives "Block01" and i=9 gives "Block10".
			var j = i+1;
			var name = "Block" + j.ToString("00");
			blocks[i] = transform.FindChild(name).gameObject.AddComponent<BlockObject>();
			blocks[i].blockId = i;
		}
		
        m_Growth = transform.Find("Growth").gameObject;
        m_GrowthGauge = transform.Find("GrowthGauge").gameObject;
        // The templates are hidden before the blocks clone them; BlockObject activates its clones.
        m_Growth.SetActive(false);
        m_GrowthGauge.SetActive(false);

        foreach (var block in blocks)
		{
			block.initialize();
		}
	}
	
	// ドラッグ中にCropImageにレイが重なると収穫処理が2回呼んで落ちるので一時的に
	public void activateCollider(bool value)
	{
		for (int i = 0; i < blocks.Length; i++)
		{
			// Switches both the tap collider and the crop colliders of every block.
			blocks[i].m_Button.collider.enabled = value;
			blocks[i].plantImageSwitcher.lv5vege.activateCollider(value);
		}
	}
}
