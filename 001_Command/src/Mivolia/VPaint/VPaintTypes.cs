/*
 * Shared VPaint types: an identity-comparison interface, enums for six colour adjustments and four
 * blend modes, and two progress structs, one of which also carries a resulting VPaintLayer.
 */
using UnityEngine;
using Mivolia.VPaint;

namespace Mivolia.VPaint
{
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
		Opaque,
		Additive,
		Multiply,
		Overlay
	}

	/// <summary>
	/// VPaint progress.
	/// </summary>
	public struct VPaintProgress
	{
		public float progress;
		public string message;
	}

	/// <summary>
	/// VPaint layer progress.
	/// </summary>
	public struct VPaintLayerProgress
	{
		public float progress;
		public string message;
		public VPaintLayer result;
	}
}
