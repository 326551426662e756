// Stand-in for the maker's Flurry wrapper FlurryHelper: only its type is named (PriveLio.Context.Flurry).
namespace PriveLio
{
	public class FlurryHelper
	{
	}
}
