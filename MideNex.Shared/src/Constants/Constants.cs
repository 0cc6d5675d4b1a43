/*
 * Holds shared constants: a platform enum with App as 0, a library version and a cache key.
 */
namespace MideNex.Shared.Constants
{
	public class Constants
	{
		public enum Platforms
		{
			App = 0,
			Web = 1
		}

		public const int SharedLibraryVersion = 2;

		public const string MemberCardTemplatesCacheKey = "_cached_templates_";
	}
}
