/*
 * Declares shared types: an identifier comparison contract, colour adjustment kinds, blend modes,
 * and two progress records, the second of which also carries a layer result.
 */
namespace Valkyrie.VPaint {

	public interface IVPaintIdentifier
	{
		bool IsEqualTo(IVPaintIdentifier obj);
	}

	public enum VPaintActionType
	{
		HueShift,
		Saturation,
		Brightness,
		OpacityAdjustment,
		Contrast,
		TintColor		
	}

	public enum VPaintBlendMode
	{
		Opaque, Additive, Multiply, Overlay
	}
	
	public struct VPaintProgress 
	{
		public float progress;
		public string message;
	} 
	
	public struct VPaintLayerProgress 
	{
		public float progress;
		public string message;
		public VPaintLayer result;
	} 
}
