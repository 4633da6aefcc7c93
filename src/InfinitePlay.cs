using UnityEngine;

/// <summary>
/// The unlimited-play purchase. Only a purchase the app store confirms turns the paid version on.
/// </summary>
public class InfinitePlay : MonoBehaviour
{
    [SerializeField]
    string m_productId = "infinite_play";

    public void RestorePurchases()
    {
        if (AppStore.IsOwned(m_productId))
        {
            WoodGuyJrMainController.chopperManager.UnpaidVersion = false;
        }
    }
}
