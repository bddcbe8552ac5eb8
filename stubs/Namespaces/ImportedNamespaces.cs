// Stand-in for namespaces that src/ imports with a `using` line but uses nothing from: DOTween (DG.Tweening),
// SimpleJSON, Master Audio (DarkTonic.MasterAudio), StoreKit, EZMultiplayerPUN, DaldeNo, ZoomTweener
// (ZoomTweenerNamespace), IxriDor.iOS and UnityEngine.EventSystems. They are declared empty;
// a namespace only exists in metadata with a type in it, so each holds one internal placeholder class.

namespace DG.Tweening
{
	internal static class ImportedNamespacePlaceholder { }
}

namespace SimpleJSON
{
	internal static class ImportedNamespacePlaceholder { }
}

namespace DarkTonic.MasterAudio
{
	internal static class ImportedNamespacePlaceholder { }
}

namespace StoreKit
{
	internal static class ImportedNamespacePlaceholder { }
}

namespace EZMultiplayerPUN
{
	internal static class ImportedNamespacePlaceholder { }
}

namespace DaldeNo
{
	internal static class ImportedNamespacePlaceholder { }
}

namespace ZoomTweenerNamespace
{
	internal static class ImportedNamespacePlaceholder { }
}

namespace IxriDor.iOS
{
	internal static class ImportedNamespacePlaceholder { }
}

namespace UnityEngine.EventSystems
{
	internal static class ImportedNamespacePlaceholder { }
}
