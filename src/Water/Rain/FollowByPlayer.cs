using UnityEngine;

namespace Water.Rain
{
    /// <summary>
    /// Keeps this object 1 unit along x from the player.
    /// </summary>
    public class FollowByPlayer : MonoBehaviour
    {
        Transform _playerTransform;
		// Use this for initialization
        public void SetUpPlayer(Transform player)
        {
            _playerTransform = player;
        }

	    // Update is called once per frame
	    void Update () {
            // Throws until SetUpPlayer has been called.
            transform.position = new Vector3(_playerTransform.position.x + 1, _playerTransform.position.y, _playerTransform.position.z);
	    }
    }
}
