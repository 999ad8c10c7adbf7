/*
 * Shared option values for loading a view. Each is a small struct implementing LoadOption and
 * wrapping a single value. The static instances give ready-made options for forced reload,
 * skipping the history push, and transition direction. Forward slides right-to-left and back
 * slides left-to-right. DefaultDirection and DirectionNone hold the same value.
 */
namespace wordox.globals
{
    public static partial class ViewConstants
    {
        public static readonly ForceReloadOption        ForceReload         = new ForceReloadOption(true); 
        public static readonly DontPushToHistoryOption  DontPushToHistory   = new DontPushToHistoryOption(true); 
        
        public static readonly TransitionDirectionOption DefaultDirection = new TransitionDirectionOption(ViewTransitionDirection.None); 
        public static readonly TransitionDirectionOption DirectionNone = new TransitionDirectionOption(ViewTransitionDirection.None); 
        public static readonly TransitionDirectionOption DirectionForward = new TransitionDirectionOption(ViewTransitionDirection.RightToLeft); 
        public static readonly TransitionDirectionOption DirectionBack = new TransitionDirectionOption(ViewTransitionDirection.LeftToRight); 

            

        /// <summary>
        /// Carries a flag; the ready-made ForceReload instance sets it to true.
        /// </summary>
        public struct ForceReloadOption : LoadOption
        {
			public bool value;

            public ForceReloadOption(bool v) { value = v; }
        }

        public struct DontPushToHistoryOption : LoadOption
        {
            public bool value;

            public DontPushToHistoryOption(bool v) { value = v; }
        }

        /// <summary>
        /// Wraps one ViewTransitionDirection value, so a single option type covers the forward,
        /// back and no-transition cases.
        /// </summary>
        public struct TransitionDirectionOption : LoadOption
        {
            public ViewTransitionDirection value;

            public TransitionDirectionOption(ViewTransitionDirection v) { value = v; }
        }
    }
}
