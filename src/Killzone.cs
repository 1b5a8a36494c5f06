using UnityEngine;

public class Killzone : MonoBehaviour
{
    public GameObject player1, player2;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Either player touching the zone sends both to the same fixed start point. Their velocity is
    /// not reset.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject == player1 || other.gameObject == player2)
        {
            player1.transform.position = new Vector3(-11.0f, 4.0f, 0.0f);
            player2.transform.position = new Vector3(-11.0f, 4.0f, 0.0f);
        }
    }
}
