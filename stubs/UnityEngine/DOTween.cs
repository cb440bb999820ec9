// Stand-in for the DOTween library: the game's scripts only import its namespace.
namespace DG.Tweening
{
	public static class DOTween {}
}
