/*
 * Publishes its message under the Messenger key when a Player-tagged collider enters, provided
 * both strings are set; with singleFire it deactivates its GameObject afterwards, so it fires only
 * once.
 */
using UnityEngine;

public class PlayerMessengerTrigger : MonoBehaviour
{
    public string key;
    public string message;
    public bool singleFire = true;
    
    private void OnTriggerEnter(Collider other)
    {
        if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(message) && other.tag == "Player")
        {
            Messenger.instance.Publish(key, new Message(this, message));
            if (singleFire)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
