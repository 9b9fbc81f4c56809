/*
 * Carries a finished level's number, win flag, ink used and star count; from is passed to the base
 * constructor.
 */
using UnityEngine;

public class LevelResultDialogContext : DialogContext
{
    public int Level;
    public bool IsWin;
    public float InkVolumeUsed;
    public int Star;

    public LevelResultDialogContext(string from = null) : base(from)
    {
    }
}
