// Stand-in for the VPaint vertex-paint asset's paint layer: no painting; only the type that VPaintLayerProgress.result holds.
namespace Mivolia.VPaint
{
	/// <summary>
	/// One layer of painted vertex colours. The game never reads a layer; the asset's progress report carries one.
	/// </summary>
	public class VPaintLayer
	{
	}
}
