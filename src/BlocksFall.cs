/*
 * When any Player-tagged collider enters this trigger, all constraints on three assigned
 * rigidbodies are cleared so physics can move them.
 */
using UnityEngine;

public class BlocksFall : MonoBehaviour
{

    [SerializeField] private Rigidbody rb1;
    [SerializeField] private Rigidbody rb2;
    [SerializeField] private Rigidbody rb3;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Setting None unlocks every position and rotation axis on each body.
            rb1.constraints = RigidbodyConstraints.None;
            rb2.constraints = RigidbodyConstraints.None;
            rb3.constraints = RigidbodyConstraints.None;
        }
    }

}
