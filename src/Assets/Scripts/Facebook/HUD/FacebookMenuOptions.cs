/*
 * Two enums listing the options of a login menu and a share menu.
 */
namespace FacebookMenuOptions
{
    public enum LoginMenuEnum
    {
        None,
        Login,
        CloseMenu
    }

    public enum ShareMenuEnum
    {
        None,
        PostTrickShot,
        PostTrickShotWithTag,
        CloseMenu
    }
}
