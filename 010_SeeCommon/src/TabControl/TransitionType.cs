namespace SeeCommon.TabControl
{
    /// <summary>
    /// <see cref="TransitionType"/> defines transition/animation direction.
    /// </summary>
    public enum TransitionType
    {
        /// <summary>
        /// Default animation direction in Layout Control. This is set if no animation direction is speciefied.
        /// </summary>
        Default,
        /// <summary>
        /// Normal animation. Typically this transition type is used in normal menu navigation through tabs.
        /// </summary>
        Normal,
	
        /// <summary>
        /// Up animation from bottom to up.
        /// </summary>
        Up,
        
        /// <summary>
        /// Down animation from top to down.
        /// </summary>
        Down,
        
        /// <summary>
        /// Right animation from right to left,
        /// </summary>
        Right,
      
        /// <summary>
        /// RightReplace animation is combination of right animation and right animation with manual delay.
        /// </summary>
        RightReplace,
        
        /// <summary>
        /// Left animation from left to right.
        /// </summary>
        Left,
       
        /// <summary>
        /// LeftReplace animation is combination of left animation and left animation with manual delay.
        /// </summary>
        LeftReplace,
        
        /// <summary>
        /// Custom animation is the animation which behaviour can be specified more deeply by using at least <see cref="OpenTabWithTransitionDurationsMessage"/> message.
        /// </summary>
        Custom
    }
}
