// Stand-in for the Easy Save 2 plug-in's ES2Types namespace, which the game names in its using
// lines and never calls: it holds nothing but this marker.
namespace ES2Types
{
	public static class ES2TypesNamespace { }
}
