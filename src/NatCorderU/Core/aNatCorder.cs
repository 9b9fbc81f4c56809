using System;
using NatCorderU.Core.Platforms;
using UnityEngine;

namespace NatCorderU.Core {

    using Docs;

    #region --Types--

    /// <summary>
    /// Recording handler. Receives path to recording
    /// </summary>
    /// <param name="path">Recording path. This is a persistent data path</param>
    [Doc(@"VideoCallback")]
    public delegate void VideoCallback (string path);
    #endregion


    #region --Backend Interface--

    /// <summary>
    /// Audio source input
    /// </summary>
    public interface IAudioSource : IDisposable {

        /// <summary>
        /// Audio source sample rate
        /// </summary>
        int sampleRate { get; }

        /// <summary>
        /// Audio source sample count
        /// </summary>
        int sampleCount { get; }

        /// <summary>
        /// Audio source channel count
        /// </summary>
        int channelCount { get; }
    }
    #endregion
}
