/*
 * Moves a fin sprite back and forth between x -15 and 15. It waits a random 2 to 5 seconds at one
 * edge, swims to the other edge at 4 units per second, then picks a new random direction and waits
 * again. OnEnable restarts the cycle, and Update moves it through the waiting and floating states.
 */
using UnityEngine;

public class SharkFin : MonoBehaviour 
{
    enum STATUS
    {
        floating,
        waiting,
        idle
    }

    float realDelay;                        //current delay before the next swim
    float randomDelayMin = 2f;              //delay between two swims from min
    float randomDelayMax = 5f;              //delay between two swims from max
    float xLeft;                            //coordinate of start point
    float xRight;                           //coordinate to move fin to
    float direction;                        //direction from point to point

    /// <summary>
    /// Units per second; one crossing of the 30-unit span takes 7.5 s.
    /// </summary>
    float speed = 4;
    float timestamp;                        //timer for delay
    STATUS status = STATUS.waiting;         //default state


    void Start () 
    {
        
    }
	
	void Update () 
    {
        if (status == STATUS.waiting)
        {
            if (Time.time - timestamp >= realDelay)
            {
                StartFloating();
            }
        }
        else if (status == STATUS.floating)
        {
            FloatTick();
        }
	}

    void FloatTick()
    {
        transform.position += new Vector3(speed * direction * Time.deltaTime, 0f, 0f);

        // On passing the far edge the fin snaps back to that edge, and the new direction must be
        // chosen before StartWaiting, which places the fin according to that direction.
        if (direction < 0)
        {
            if (transform.position.x < xLeft)
            {
                transform.position = new Vector3(xLeft, transform.position.y, transform.position.z);
                SetRandomDirection();
                StartWaiting();
            }
        }
        else if (direction > 0)
        {
            if (transform.position.x > xRight)
            {
                transform.position = new Vector3(xRight, transform.position.y, transform.position.z);
                SetRandomDirection();
                StartWaiting();
            }
        }


    }

    void StartFloating()
    {
        status = STATUS.floating;


    }

    void StartWaiting()
    {
        status = STATUS.waiting;
        realDelay = Random.Range(randomDelayMin, randomDelayMax);

        //move outside
        if (direction < 0)
        {
            // Places the fin on the edge its next swim starts from: leftward swims start at xRight
            // and rightward swims at xLeft. When the new direction differs from the last one, the
            // fin jumps to the opposite edge.
            transform.position = new Vector3(xRight, transform.position.y, transform.position.z);
        }
        else if (direction > 0)
        {
            transform.position = new Vector3(xLeft, transform.position.y, transform.position.z);
        }

        //set timestamp
        timestamp = Time.time;
    }

    void SetRandomDirection()
    {
        if (Random.value < 0.5f)
        {
            direction = -1;
            // x scale is -1 for rightward swims and 1 for leftward ones, flipping the sprite
            // horizontally with the direction.
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else 
        {
            direction = 1f;
            transform.localScale = new Vector3(-1, 1f, 1f);
        }
    }

    private void OnEnable()
    {
        // Bounds are set before SetRandomDirection and StartWaiting, because StartWaiting reads
        // them to place the fin.
        xLeft = -15f;
        xRight = 15f;
        SetRandomDirection();
        StartWaiting();
    }
}
