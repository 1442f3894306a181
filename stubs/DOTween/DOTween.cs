// Stand-in for DOTween: the game only imports the namespace; a type is needed so the namespace reaches other assemblies.
namespace DG.Tweening
{
	internal static class DOTween { }
}
