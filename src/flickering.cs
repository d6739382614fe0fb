/*
 * Jitters the object around its start point. Four targets sit 2.5 units away along x and z,
 * FixedUpdate picks one at random each physics step, and Update eases toward the current one.
 */
using UnityEngine;

public class flickering : MonoBehaviour
{
    Vector3 a;
    Vector3 b;
    Vector3 c;
    Vector3 d;
    int targetId;
    void Start()
    {
        a = transform.position + new Vector3(2.5f, 0, 0);
        b = transform.position + new Vector3(-2.5f, 0, 0);
        c = transform.position + new Vector3(0, 0, 2.5f);
        d = transform.position + new Vector3(0, 0, -2.5f);
        targetId = UnityEngine.Random.Range(0, 4);
    }
    void Update()
    {
        float speed = 10.0f;
        // Each frame covers deltaTime times 10 of the remaining distance, about a sixth at 60
        // frames per second.
        if (targetId == 0)
        {
            transform.position = Vector3.Lerp(transform.position, a, Time.deltaTime * speed);
        }
        else if (targetId == 1)
        {
            transform.position = Vector3.Lerp(transform.position, b, Time.deltaTime * speed);
        }
        else if (targetId == 2)
        {
            transform.position = Vector3.Lerp(transform.position, c, Time.deltaTime * speed);
        }
        else if (targetId == 3)
        {
            transform.position = Vector3.Lerp(transform.position, d, Time.deltaTime * speed);
        }
    }

    private void FixedUpdate()
    {
        // The integer Range excludes its upper bound, giving 0 to 3.
        targetId = UnityEngine.Random.Range(0, 4);
    }
}
