using UnityEngine;

public class AnimationPhrase : MonoBehaviour
{
    public float speed = 2.0f;
    public float scaleAmount = 0.1f;
    private Vector3 originalScale;

    // Start is called before the first frame update
    void Start()
    {
        originalScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // Scale swings between 1 - scaleAmount and 1 + scaleAmount. With the defaults that is 0.9x
        // to 1.1x, repeating every 2π/speed ≈ 3.14 s.
        float scaleFactor = 1.0f + Mathf.Sin(Time.time * speed) * scaleAmount;
        transform.localScale = originalScale * scaleFactor;
    }
}
