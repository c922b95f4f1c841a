// Stand-in for the ZDK kit: nothing of it is used; the game's files only say `using ZDK;`, so the namespace
// has to exist in the referenced assembly, which needs a type in it.
namespace ZDK
{
	internal static class ZdkNamespace
	{
	}
}
