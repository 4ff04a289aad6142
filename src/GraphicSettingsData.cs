public class GraphicSettingsData
{
	/// 解像度 (1:SD 2:HD)
	public int resolution;

	/// コンストラクタ
	public GraphicSettingsData()
	{
		// A new save starts with HD where the device screen is large enough for it.
		this.resolution = GlobalDefine.defaultDeviceResolutionSwitch ? 2 : 1;
	}
}
