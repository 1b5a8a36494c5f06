/*
 * When a Player-tagged collider on the layer named Player1 enters this trigger, the configured
 * scene loads through sceneManagerScript.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndLevel : MonoBehaviour
{
    [SerializeField] private SceneManagerScript sceneManagerScript;
    [SerializeField] private string sceneName;
    private void OnTriggerEnter(Collider other){
        if(other.gameObject.CompareTag("Player")){
            // Player-tagged objects on any other layer are ignored.
            if(LayerMask.LayerToName(other.gameObject.layer) == "Player1")
            {
            sceneManagerScript.LoadScene(sceneName);
            }
        }
    }
}
