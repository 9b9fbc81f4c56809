// Stand-in for the NatCorder recorder's Replay API. A recorder is a device and is not rebuilt:
// this keeps the recording state its calls change. StartRecording is the stand-in's own control.
namespace NatCorderU.Core
{
    public static class Replay
    {
        public static bool IsRecording { get; private set; }

        public static bool IsPaused { get; private set; }

        public static void StartRecording()
        {
            IsRecording = true;
            IsPaused = false;
        }

        public static void PauseRecording()
        {
            IsPaused = IsRecording;
        }

        public static void ResumeRecording()
        {
            IsPaused = false;
        }

        public static void StopRecording()
        {
            IsRecording = false;
            IsPaused = false;
        }
    }
}
