// Stand-in of Unity IAP's receipt-validation namespace and of the engine's social-platforms namespace: files import them and use none of their types.
namespace UnityEngine.Purchasing.Security
{
}

namespace UnityEngine.SocialPlatforms
{
}
