/*
 * Gives a power to whichever player walks into this trigger. Player-tagged objects on the Player1
 * layer get the grab object and Grappler, and any other Player-tagged object gets the hammer and
 * Hammer.
 */
using UnityEngine;

public class ObjectActivation : MonoBehaviour
{
    [SerializeField]
    private Transform p1HandR;
    [SerializeField]
    private Transform p1testGrab;
    [SerializeField]
    private Transform player2;
    [SerializeField]
    private Transform hammer;

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player") == true)
        {
            // The tag alone cannot tell the players apart, so the layer name picks which power to
            // enable.
            if(LayerMask.LayerToName(other.gameObject.layer) == "Player1")
            {
                p1testGrab.gameObject.SetActive(true);
                p1HandR.GetComponent<Grappler>().enabled = true;
            }
            else
            {
                hammer.gameObject.SetActive(true);
                player2.GetComponent<Hammer>().enabled = true;
            }
        }
    }
}
