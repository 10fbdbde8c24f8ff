/*
 * Selectable languages; each name becomes part of a resource file name.
 */
namespace DRAVEVIO.Robotics.Paint.Resources
{
	public enum Language
	{
		English,
		German
	}
}
