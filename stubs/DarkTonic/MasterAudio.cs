// Stand-in for DarkTonic MasterAudio (imported by the game, nothing used): the namespace only.
namespace DarkTonic.MasterAudio { internal static class Namespace { } }
