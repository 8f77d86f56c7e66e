// Stand-in for the engine's video playback (UnityEngine.Video): nothing is decoded or drawn; a
// VideoPlayer counts game time and raises loopPointReached each time its clip's length has played.
namespace UnityEngine.Video
{
    /// <summary>A video asset: a name and a length in seconds.</summary>
    public class VideoClip : Object
    {
        public VideoClip(string name, double length)
        {
            this.name = name;
            this.length = length;
        }

        public double length { get; }
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        /// <summary>Raised each time the clip has played to its end (it then plays again).</summary>
        public event EventHandler loopPointReached;

        [SerializeField]
        private VideoClip m_Clip;

        // Seconds of the current clip played so far.
        private double played;

        // The frame of the last tick that played; a gap means the player was inactive or disabled.
        private int lastFrame = -1;

        /// <summary>Setting a clip (even the same one) starts it from the beginning.</summary>
        public VideoClip clip
        {
            get => m_Clip;
            set
            {
                m_Clip = value;
                played = 0;
            }
        }

        protected internal override void EngineUpdate()
        {
            base.EngineUpdate();
            VideoClip current = m_Clip;
            if (!enabled || current == null || current.length <= 0)
            {
                return;
            }
            // Playback starts over when the player plays again after being inactive or disabled.
            if (lastFrame != Time.frameCount - 1)
            {
                played = 0;
            }
            lastFrame = Time.frameCount;
            played += Time.deltaTime;
            // The small tolerance keeps float frame times from ending a loop one frame late.
            if (played + 1e-6 >= current.length)
            {
                played -= current.length;
                if (played < 0)
                {
                    played = 0;
                }
                loopPointReached?.Invoke(this);
            }
        }
    }
}
