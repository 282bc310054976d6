// Stand-in for the NGUI toolkit.
namespace AnimationOrTween.Stub { }
