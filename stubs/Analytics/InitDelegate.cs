// Stand-in for the Facebook SDK's InitDelegate: called once the SDK is initialised.
namespace Facebook.Unity
{
	public delegate void InitDelegate();
}
