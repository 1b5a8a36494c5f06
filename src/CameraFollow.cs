/*
 * Each frame the camera moves to the midpoint of the two players, raised by yOffSet, and keeps its
 * own z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform player1;
    public Transform player2;
    public float yOffSet;
    private void Update()
    {
        float x = (player1.position.x + player2.position.x) / 2;
        float y = (player1.position.y + player2.position.y) / 2;
        transform.position = new Vector3(x, y + yOffSet, transform.position.z);
    }
}
