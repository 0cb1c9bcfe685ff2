// Stand-in for UniRx (imported by the game, nothing used): the namespace only.
namespace UniRx { internal static class Namespace { } }
