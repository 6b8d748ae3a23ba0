// Stand-in for the SelbeRix store's buy button: no store here. It only keeps the product it shows;
// no purchase starts from it.
using UnityEngine;

namespace SelbeRix.IAP
{
    public class HiSDKIAPButton : MonoBehaviour
    {
        public IAPInfoResource iapInfo;

        public void SetIAPButtonInfo(IAPInfoResource info)
        {
            iapInfo = info;
        }
    }
}
