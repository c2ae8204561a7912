// Stand-in for the cross-promotion ad service: not the service. It logs the request and opens
// nothing.
using UnityEngine;

namespace CyveTix.Game.CrossPromotion
{
    public static class CrossPromo
    {
        public static void OpenAdStore() => Debug.Log("CrossPromo: ad store requested");
    }
}
