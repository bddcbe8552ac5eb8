// Stand-in for Unity IAP's namespace UnityEngine.Purchasing.Extension: IAPModel imports it but uses nothing
// from it; a namespace only exists in metadata with a type in it, so it holds one internal placeholder class.
namespace UnityEngine.Purchasing.Extension
{
	internal static class ImportedNamespacePlaceholder { }
}
