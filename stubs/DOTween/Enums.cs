// Stand-in of DOTween: the enums (Ease, LoopType, PathType, PathMode, RotateMode), the callback delegates and the plugin option type names.
namespace DG.Tweening
{
	/// <summary>The easing curves that the game names; a tweener's default is OutQuad, a sequence's Linear.</summary>
	public enum Ease
	{
		Linear,
		InSine,
		OutSine,
		OutQuad,
		OutCubic,
		InOutQuint,
		InOutElastic
	}

	public enum LoopType
	{
		/// <summary>Each loop starts again from the start value.</summary>
		Restart,
		/// <summary>Every other loop plays backwards.</summary>
		Yoyo
	}

	public enum PathType
	{
		/// <summary>Straight segments between the points.</summary>
		Linear,
		/// <summary>A smooth curve through the points.</summary>
		CatmullRom
	}

	/// <summary>How a path tween would orient its target; the stand-in moves the target only.</summary>
	public enum PathMode
	{
		Full3D,
		TopDown2D
	}

	public enum RotateMode
	{
		/// <summary>The shortest way to the end rotation.</summary>
		Fast
	}

	public delegate void TweenCallback();

	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
	/// <summary>Options of a vector tween (type name only).</summary>
	public struct VectorOptions
	{
	}

	/// <summary>Options of a path tween (type name only).</summary>
	public struct PathOptions
	{
	}

	/// <summary>Options of the stand-in's other tweens (float, colour, rotation).</summary>
	internal struct PlainOptions
	{
	}
}
