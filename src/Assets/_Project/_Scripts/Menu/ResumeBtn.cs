/*
 * Menu tile whose selection resumes the last played level through LevelManager; start and visuals
 * are those of Tile3D.
 */
using UnityEngine;

public class ResumeBtn : Tile3D 
{
    public override void Start()
    {
        base.Start();
    }

    public override void DoSelectedVisual()
    {
        base.DoSelectedVisual();
    }

    public override void DoSelectedAction()
    {
        LevelManager.Instance.ResumeOnLastPlayedLevel();
    }
}
