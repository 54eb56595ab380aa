// Stand-in for the VPaint plug-in's layer type (not the plug-in): the scripts only hold it in a field.
namespace Valkyrie.VPaint
{
	public class VPaintLayer
	{
	}
}
