using UnityEngine;

namespace UIFramework
{
    /// <summary>
    /// The spinning "please wait" sign: shown while active.
    /// </summary>
    public class Throbber : MonoBehaviour
    {
        public void Activate(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
