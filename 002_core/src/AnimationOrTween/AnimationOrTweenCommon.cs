namespace AnimationOrTween
{
	/// <summary>
	/// The direction the animation will play in.
	/// </summary>
	
	public enum Direction
	{
		/// <summary>
		/// The sign gives the play direction, so negating a value flips Forward and Reverse while
		/// Toggle stays zero.
		/// </summary>
		Reverse	= -1,	
		Toggle	= 0,	
		Forward	= 1		
	}

	/// <summary>
	/// Whether the animation will be enabled.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}

	/// <summary>
	/// Whether the animation will be disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Signs match Direction: disable after reverse is -1, after forward is 1.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
