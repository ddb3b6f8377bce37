// Stand-in for the DOTween plug-in, not the plug-in's code: written from how the game calls it.
// The game's scripts only import the namespace and call nothing from it.
namespace DG.Tweening {
}
