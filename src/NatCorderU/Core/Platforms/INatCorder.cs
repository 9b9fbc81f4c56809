namespace NatCorderU.Core.Platforms
{
    using Internal;

    /// <summary>
    /// NatCorder backend
    /// </summary>
    public interface INatCorder
    {

        /// <summary>
        /// Is recording currently
        /// </summary>
        bool IsRecording { get; }

        /// <summary>
        /// Start a new recording with the specified configuration and media components
        /// </summary>
        /// <param name="configuration">Recording configuration</param>
        /// <param name="videoCallback">Video recording event handler</param>
        /// <param name="audioSource">Audio source</param>
        void StartRecording(Configuration configuration, VideoCallback videoCallback, IAudioSource audioSource);

        /// <summary>
        /// Stop the current media recording session
        /// </summary>
        void StopRecording();

        /// <summary>
        /// Acquire the next media frame
        /// </summary>
        /// <returns>Next frame to be rendered by the caller</returns>
        Frame AcquireFrame();

        /// <summary>
        /// Commit the next frame to be encoded
        /// </summary>
        /// <param name="frame">Frame to be committed for encoding</param>
        void CommitFrame(Frame frame);

        /// <summary>
        /// Commit an audio buffer to be encoded
        /// </summary>
        /// <param name="sampleBuffer">Sample data to encode</param>
        /// <param name="timestamp">Sample buffer timestamp</param>
        void CommitSamples(float[] sampleBuffer, long timestamp);
    }

}
