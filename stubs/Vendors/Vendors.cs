// Stand-ins for vendor namespaces the game imports but uses nothing from (About, VelleVo,
// U3DPlaygroundUnity, GameClient, DarkTonic.MasterAudio): one placeholder type each, so the imports resolve.
namespace About { public class AboutPlaceholder { } }
namespace VelleVo { public class VelleVoPlaceholder { } }
namespace U3DPlaygroundUnity { public class U3DPlaygroundPlaceholder { } }
namespace GameClient { public class GameClientPlaceholder { } }
namespace DarkTonic.MasterAudio { public class MasterAudioPlaceholder { } }
