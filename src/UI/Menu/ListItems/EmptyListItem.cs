/*
 * Placeholder list entry that destroys itself once disabled.
 */
using UnityEngine;

namespace UI.Menu.ListItems
{
    public class EmptyListItem : MonoBehaviour
    {
        protected void OnDisable()
        {
            Destroy(gameObject);
        }
    }
}
