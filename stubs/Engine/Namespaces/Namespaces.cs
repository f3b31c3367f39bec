// Stand-in for namespaces that src/ names only in `using` lines (EasyObjectPool, the in-house NH library).
namespace MarchingBytes { internal class Marker { } }
namespace NHMagic { internal class Marker { } }
namespace NHCore { internal class Marker { } }
namespace NHMoon { internal class Marker { } }
namespace NHDefine { internal class Marker { } }
namespace NetworkDefine { internal class Marker { } }
namespace ModelInfo { internal class Marker { } }
namespace SOEItemRepository { internal class Marker { } }
namespace NHWebAPIStandard { internal class Marker { } }
