/*
 * Origin of a record, numbered 1 to 4 so that 0 names no source.
 */
namespace MideNex.Shared.Enums
{
	public enum Source
	{
		Club = 1,
		HandicapAutoriteit = 2,
		App = 3,
		Website = 4
	}
}
