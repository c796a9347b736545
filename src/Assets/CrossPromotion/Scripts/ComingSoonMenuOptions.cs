/*
 * Declares a menu-option enum whose only value is None.
 */
namespace ComingSoonMenuOptions
{
	public enum ComingSoonMenuEnum
	{
		None
	}
}
