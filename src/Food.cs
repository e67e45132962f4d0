/*
 * Launches this object's rigidbody toward a given point with an extra upward push, and passes it
 * to ObjectPoolController.Destroy once it falls below y -1500.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
    private Transform myTransform;
    private Vector3 aimVelocity = new Vector3(0, 125, 0);

    public Food()
    {
    }

    void Start()
    {
        myTransform = this.transform;
    }

    public void AimCharacter(Vector3 position)
    {
        // Velocity is the offset to the target plus 125 upward; a target 10 units to the right
        // gives (10, 125, 0).
        rigidbody.velocity = position - transform.position + aimVelocity;
    }

    void Update()
    {
        if (myTransform.position.y < -1500)
        {
            ObjectPoolController.Destroy(gameObject);
        }
    }

    void OnBecameInvisible()
    {
    }
}
