using UnityEngine;

namespace CyveTix.Game.UI
{
    /// <summary>
    /// Empty component; attaching it adds no behaviour.
    /// </summary>
    public class UIMenu : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
