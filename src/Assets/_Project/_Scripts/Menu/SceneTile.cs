/*
 * Menu tile that moves the menu camera to level selection for its set.
 */
using UnityEngine;

public class SceneTile : Tile3D 
{
    public LevelManager.LevelSet SceneSetToLoad;

    public override void DoSelectedAction()
    {
        MMenuCamera.GoToLevelSelection(SceneSetToLoad);
    }
}
