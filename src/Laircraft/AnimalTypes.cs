/*
 * The kinds of animal a herd can be generated as.
 */
namespace Laircraft
{
	public enum AnimalTypes
	{
		Deer,
		Boar,
		Rabbit
	}
}
